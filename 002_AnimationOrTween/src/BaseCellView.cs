using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of a board cell or of one of its layers. A cell's back holds the views of its layers
/// as children, each in front of the one before by DeltaDepth.
/// </summary>
public class BaseCellView : MonoBehaviour, ICellView
{
	[SerializeField] private float _deltaDepth = 0.05f;

	private readonly List<KeyValuePair<ICell, ICellView>> _children = new List<KeyValuePair<ICell, ICellView>>();

	public BaseCellView()
	{
	}

	public float DeltaDepth
	{
		get { return _deltaDepth; }
	}

	public void AddChild(ICell cellType, ICellView cellView)
	{
		_children.Add(new KeyValuePair<ICell, ICellView>(cellType, cellView));
		cellView.transform.parent = transform;
		cellView.transform.localPosition = new Vector3(0f, 0f, -DeltaDepth * _children.Count);
	}

	public void DestroyChild(ICell cell)
	{
		var index = _children.FindLastIndex(pair => pair.Key == cell);
		if (index < 0)
			index = _children.FindLastIndex(pair => pair.Key.GetType() == cell.GetType());
		if (index < 0)
			return;
		var child = _children[index].Value;
		_children.RemoveAt(index);
		child.Destroy();
	}

	public ICellView GetChild(ICell cell)
	{
		return _children.FindLast(pair => pair.Key == cell).Value;
	}

	/// <summary>
	/// The last child whose view or cell is of the type.
	/// </summary>
	public ICellView GetChild(Type cellType)
	{
		return _children.FindLast(pair => cellType.IsInstanceOfType(pair.Value) || cellType.IsInstanceOfType(pair.Key)).Value;
	}

	public virtual void Destroy()
	{
		Destroy(gameObject);
	}
}
