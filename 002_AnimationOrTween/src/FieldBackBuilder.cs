/*
 * Builds the static field background in three passes. The first makes a cell sprite for each
 * non-blocked cell and registers it in fieldView.CellViews. The second adds border pieces for each
 * grid corner, classified by FieldBorderCalc. The third adds depth masks next to spawn points and
 * portals. Each sprite is instantiated from an inspector prefab, renamed, and parented under this
 * object. Cells and borders are placed with GameFieldHelper.IndexToWorld at local z 0.4.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class FieldBackBuilder : AdvancedBehaviour {
	#region Fields
	public GameObject CellPrefab;
	public GameObject CornerOuter;
	public GameObject CornerOuter2;
	public GameObject ConerInner;
	public GameObject VerticalLine;
	public GameObject HorisontalLine;
	public GameObject DepthMask;
	#endregion

	#region Methods
	public void Build(ICandyFieldView fieldView, Dictionary<Index2D, ICell> cells) {
		FillFieldBack(fieldView, cells);
		CreateBorder(fieldView);
		CreateDepthMasks(fieldView, cells);
	}

	/// <summary>
	/// Spawn points and portal exits get a mask one step toward smaller y, while portal entries get
	/// one toward larger y. The set stops two cells that point at the same index from creating two
	/// masks there.
	/// </summary>
	private void CreateDepthMasks(ICandyFieldView fieldView, Dictionary<Index2D, ICell> cells) {
		var spawnPointIndexes = new HashSet<Index2D>();

		foreach(var cell in cells) {
			var freeCell = cell.Value as FreeCell;
			if(freeCell == null) continue;

			// -100 marks that this cell needs no mask, and the check below relies on it.
			int y = -100;

			if(freeCell.IsSpawnPoint || freeCell.IsPortalOut) {
				y = cell.Key.y - 1;
			} else if(freeCell.IsPortalIn) {
				y = cell.Key.y + 1;
			}

			if(y > -100) {
				if(spawnPointIndexes.Add(new Index2D(cell.Key.x, y)))
					AddDepthMask(fieldView, cell.Key.x, y);
			}
		}
	}

	private GameObject CreateSprite(string goName, GameObject prefab) {
		var instance = Instantiate(prefab) as GameObject;
		instance.name = goName;
		return instance;
	}

	private void FillFieldBack(ICandyFieldView fieldView, Dictionary<Index2D, ICell> cells) {
		foreach(var indexCellPair in cells) {
			// Blocked cells get neither a background sprite nor an entry in CellViews.
			if(indexCellPair.Value is BlockedCell) continue;

			GameObject go = CreateSprite("CellPrefab", CellPrefab);
			go.transform.parent = transform;
			go.transform.localPosition = GameFieldHelper.IndexToWorld(indexCellPair.Key, fieldView.FieldDimensions) + new Vector3(0, 0, 0.4f);
			fieldView.CellViews.SetItem(indexCellPair.Key, go.GetComponent<BaseCellView>());
		}
	}

	private void CreateBorder(ICandyFieldView fieldView) {
		Matrix2D<BorderInfo> bordersInfos = FieldBorderCalc.GetBordersMatrix(fieldView);
		bordersInfos.ForEach((x, y, info) => SetBorderView(fieldView, x, y, info));
	}
	
	private void CreateBorderSprite(ICandyFieldView fieldView, string spriteName, GameObject spritePrefab, int x, int y, bool flipHorisontal, bool flipVertical)
	{
		GameObject go = CreateSprite(spriteName, spritePrefab);
		go.isStatic = true;
		Transform tr = go.transform;
		tr.parent = transform;
		// The -0.5, -0.5 offsets match FieldBorderCalc, where index (x, y) names the corner shared
		// by cells x-1..x and y-1..y, not a cell centre.
		tr.localPosition = GameFieldHelper.IndexToWorld(new Index2D(x, y), fieldView.FieldDimensions, -0.5f, -0.5f) + new Vector3(0, 0, 0.4f);
		tk2dSprite sprite = go.GetComponent<tk2dSprite>();
		// Mirroring with a negative scale lets one sprite asset serve all four orientations, and
		// Build applies the new scale.
		sprite.scale = new Vector3(flipHorisontal ? -1 : 1, flipVertical ? -1 : 1, 1);
		sprite.Build();
	}

	private void AddDepthMask(ICandyFieldView fieldView, int x, int y) {
		var sprite = CreateSprite("DepthMask", DepthMask).GetComponent<tk2dUIMask>();
		sprite.transform.parent = transform;
		// Unlike the other sprites, this sets the world position, with z taken as half the mask's
		// depth.
		sprite.transform.position = GameFieldHelper.IndexToWorld(new Index2D(x, y), fieldView.FieldDimensions) + new Vector3(0, 0, sprite.depth / 2);
	}
	
	/// <summary>
	/// A null info means all four cells around the corner are free, or none are, so nothing is
	/// drawn.
	/// </summary>
	private void SetBorderView(ICandyFieldView fieldView, int x, int y, BorderInfo info) {
		if (info == null)
			return;
		
		switch (info.BorderStatus)
		{
		case BorderStatus.CornerOuter:
			// Outer corners stack two sprites. Second and Third flip horizontally, and Third and
			// Fourth flip vertically, so First is drawn unflipped.
			CreateBorderSprite(fieldView, "CornerOuter", CornerOuter, x, y, info.BorderQuarter == BorderQuarter.Second || info.BorderQuarter == BorderQuarter.Third, info.BorderQuarter == BorderQuarter.Third || info.BorderQuarter == BorderQuarter.Fourth);
			CreateBorderSprite(fieldView, "CornerOuter2", CornerOuter2, x, y, info.BorderQuarter == BorderQuarter.Second || info.BorderQuarter == BorderQuarter.Third, info.BorderQuarter == BorderQuarter.Third || info.BorderQuarter == BorderQuarter.Fourth);
			break;
		case BorderStatus.ConerInner:
			// Inner corners use a different mapping. Quarter value 0 and Fourth flip horizontally,
			// while value 0 and Second flip vertically.
			CreateBorderSprite(fieldView, "ConerInner", ConerInner, x, y, info.BorderQuarter == 0 || info.BorderQuarter == BorderQuarter.Fourth, info.BorderQuarter == 0|| info.BorderQuarter == BorderQuarter.Second);
			break;
		case BorderStatus.ConerInnerDouble:
			var hori = info.BorderQuarter == 0 || info.BorderQuarter == BorderQuarter.Fourth;
			var vert = info.BorderQuarter == 0|| info.BorderQuarter == BorderQuarter.Second;
			CreateBorderSprite(fieldView, "ConerInner", ConerInner, x, y, hori, vert);
			// A double inner corner draws the same sprite twice with opposite flips, covering both
			// diagonal corners.
			CreateBorderSprite(fieldView, "ConerInner", ConerInner, x, y, !hori, !vert);
			break;
		case BorderStatus.Linear:
			// Quarter value 0 and Third give a vertical line, mirrored for Third. The other
			// quarters give a horizontal line, mirrored for Fourth.
			if (info.BorderQuarter == 0 || info.BorderQuarter == BorderQuarter.Third)
				CreateBorderSprite(fieldView, "VerticalLine", VerticalLine, x, y, info.BorderQuarter == BorderQuarter.Third, false);
			else
				CreateBorderSprite(fieldView, "HorisontalLine", HorisontalLine, x, y, false, info.BorderQuarter == BorderQuarter.Fourth);
			break;
		}
	}
	#endregion
}
