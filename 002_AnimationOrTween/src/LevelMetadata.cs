/*
 * Holds one parsed level: its mode, cell grid, limits and goals, plus helpers that measure the
 * grid and resolve portals. Field dimensions are computed once and cached inside the struct value,
 * so a copy made before the first call computes its own.
 */
using System;
using UnityEngine;

public struct LevelMetadata {
	public string Id;
	public GameMode GameMode;
	public CellMetadata[][] CellsMap;
	
	/// <summary>
	/// A move limit of 0 or less, including one missing from the JSON, marks the level as
	/// time-limited.
	/// </summary>
	public bool IsTimeLimitedLevel { get { return MoveLimit <= 0; } } 
	
	public int[] Colours;
	public int[] Slots;
	public int[] ScoreTargets;
	
	public int[] Ingredients;
	/// <summary>
	/// Expects Ingredients to hold at least two entries: index 0 counts blackberries and index 1
	/// watermelons.
	/// </summary>
	public int TotalIngredientsCount { get { return Ingredients[0] + Ingredients[1]; } }
	public int BlackberryCount {get { return Ingredients[0]; }}
	public int WatermelonsCount {get { return Ingredients[1]; }}

	public PortalMetadata[] Portals;
	public bool HasPortals { get { return Portals != null && Portals.Length > 0; } }
	
	public ItemMetadata[] LightUpItems;
	public ItemMetadata[] ItemsToOrder;
	
	//LIMITS
	public int MoveLimit;
	public int TimeLimit;
	public int BonusTimeCountLimit;
	public int BonusTimeSpawnLimit;
	public int BowTimeCountLimit;
	public int BowTimeSpawnLimit;
	public int BombTimeCountLimit;
	public int BombTimer;
	public int BombTimeSpawnLimit;
	
	public int IngredientSpawnDensity;
	public int NumIngredientsOnScreen;

	public bool TimeBonusAvailable { get { return IsTimeLimitedLevel && BonusTimeCountLimit > 0; } }
	
	//capabilty-related methods
	public Index2D GetPortalExit(Index2D enterIndex) {
		// Portals must be non-null here, since Array.Find throws on a null array.
		return Array.Find(Portals, metadata => metadata.Entry == enterIndex).Exit;
	}
	
	public Index2D GetPortalEnter(Index2D exitIndex) {
		return Array.Find(Portals, metadata => metadata.Exit == exitIndex).Entry;
	}
	
	private Index2D? _actualFieldDimensions;
	public Index2D GetActualFieldDimensions() {
		if (!_actualFieldDimensions.HasValue) {
			_actualFieldDimensions = CalcActualFieldDimensions();
		}
		return _actualFieldDimensions.Value;
	}
	
	private Index2D CalcActualFieldDimensions() {
		var minX = 4;
		var minY = 4;

		// Scans one quadrant and tests each cell together with its three mirror images, which
		// finds the smallest occupied offset from any edge. minX and minY start at 4, which caps
		// the result at size 1.
		for (int i = 0; i <= CellsMap.Length / 2; i++) {
			var iInv = CellsMap.Length - i - 1;
			for (int j = 0; j <= CellsMap[i].Length / 2; j++) {
				var jInv = CellsMap[i].Length - j - 1;
				
				var cellNormal = CellsMap[i][j].IsCellExists;
				var normalInv = CellsMap[iInv][jInv].IsCellExists;
				var normalBack = CellsMap[i][jInv].IsCellExists;
				var backNormal = CellsMap[iInv][j].IsCellExists;
				
				if (cellNormal || normalInv || normalBack || backNormal) {
					minX = Mathf.Min(minX, i);
					minY = Mathf.Min(minY, j);
				}
			}
		}
		// Empty margins are taken as equal on both sides: if the nearest occupied cell is 1 from
		// an edge, the size is 9 - 2 = 7.
		return new Index2D(9 - minX * 2, 9 - minY * 2);
	}
	
	public int GetVerticalLineSize(int x) {
		int size = 0;
		// CellsMap is indexed [x][y], so this counts the existing cells in column x; the
		// horizontal version walks every column at row y.
		for (int i = 0; i < CellsMap[x].Length; i++) {
			if (CellsMap[x][i].IsCellExists) {
				size++;
			}
		}
		return size;
	}
	
	public int GetHorizontalLineSize(int y) {
		int size = 0;
		for (int i = 0; i < CellsMap.Length; i++) {
			if (CellsMap[i][y].IsCellExists) {
				size++;
			}
		}
		return size;
	}
	
	public int GetFieldLineSize(Index2D index, Disposition disposition) {
		switch (disposition) {
			case Disposition.Vertical:
				return GetVerticalLineSize(index.x);
			case Disposition.Horisontal:
				return GetHorizontalLineSize(index.y);
			default:
				// Dispositions other than vertical and horizontal give 0.
				return 0;
		}
	}
}
