/*
 * Declares a field that holds candies and cells as two matrices, activates a candy by index, and
 * exposes spawn points, portal entries and special-candy bookkeeping.
 */
using System.Collections.Generic;


using UnityEngine;

public interface ICandyField
{
	Matrix2D<ICandy > Candies { get;}
	Matrix2D<ICell  > Cells { get;}

	bool ActivateCandyAtIndex  (Index2D index, bool isUserAction = false);

	HashSet<Index2D > ActivatedSpecialCandies{ get;}
	List<SpawnSpecialCandyInfo > SpawnCandyQueue{ get;}

	List<Index2D > GetAwailableSpawnPointIndexes();

	int CurrentProcessingStateIndex {get;set;}

	//fetch position
	List<Index2D > SpawnPointsInRow    (int row );
	List<Index2D > PortalEnters();

	List<Index2D> AllCellsByType(System.Type  cellType , bool cash = false);


}
