/*
 * Cell view contract: child views added, fetched or destroyed by cell, or fetched by type, plus
 * DeltaDepth.
 */
using UnityEngine;

public interface ICellView
{
	void AddChild (ICell cellType, ICellView cellView);
	
	void DestroyChild (ICell cell);

	ICellView GetChild (ICell cell);

	ICellView GetChild (System.Type cellType);
	
	void Destroy ();
	
	GameObject gameObject { get; }
	
	Transform transform { get; }

	float DeltaDepth { get; }
}
