/*
 * View contract: candy and cell view matrices, field size, transform, and a free-cell test.
 */
using UnityEngine;


public interface ICandyFieldView
{
	Matrix2D <ICandyView> CandyViews { get;}
	Matrix2D <ICellView>  CellViews  { get;}
	Vector2 FieldDimensions {get;}
	Transform transform {get;}

	bool CellIsFree(int x , int y);
}
