using System.Linq;
using UnityEngine;

/// <summary>
/// Scroll item box - controls whether box should be displayed in inventory scroll.
/// </summary>
public class ScrollItemBox : MonoBehaviour
{
	[SerializeField]
	private GameObject _box = null;	// box with items

	private UIGrid _grid;			// grid that holds items and is repositioned each time box is activated and placed on the scroll

	public int Index { get; set; }
	public bool IsActive 			// checks if item box is with active items - if not - it will be disabled
	{
		get 
		{ 
			// The box counts as active if any direct child is active itself, regardless of parent
			// state.
			if (Enumerable.Range(0, _box.transform.childCount).Any( index => _box.transform.GetChild(index).gameObject.activeSelf))
				return true;
			
			// Reading this property has a side effect: an empty box is hidden.
			_box.SetActive(false);
			return false;
		}
	}

	private void Awake()
	{
		_grid = _box.GetComponent<UIGrid>();
	}

	/// <summary>
	/// Controls visibility of the box, it can be visible only if is in the range of one element wide.
	/// </summary>
	/// <param name="index">Currently displayed index</param>
	public void Visible(int index)
	{
		// Shows this box only on the current page and its two neighbours, e.g. index 4 shows boxes
		// 3, 4 and 5.
		_box.SetActive(Index == index || Index == index-1 || Index == index+1);
		// Children are laid out again after each visibility change so the grid stays ordered.
		_grid.Reposition();
	}
}
