/// <summary>
/// Classifies each grid corner from the four cells around it, using fieldView.CellIsFree. One free
/// cell is an inner corner. Two free cells are a straight edge, or a double inner corner when they
/// lie on a diagonal. Three free cells are an outer corner, and all or none free means no border.
/// GetRotationAngle then picks a quarter naming the free or blocked cell, and FieldBackBuilder
/// turns status and quarter into flipped sprites.
/// </summary>
public static class FieldBorderCalc
{
	#region Fields
	private const int MaxCount = 4;
	#endregion

	#region Methods
	public static Matrix2D<BorderInfo> GetBordersMatrix(ICandyFieldView fieldView)
	{
		// Corner (i, j) sits between cells i-1..i and j-1..j, so ten corners per axis span a side
		// of nine cells.
		Matrix2D<BorderInfo> bordersMatrix = new Matrix2D<BorderInfo>(10, 10, new Index2D());
		
		for (int i = 0; i < bordersMatrix.Width; i++)
		{
			for (int j = 0; j < bordersMatrix.Width; j++)
			{
				bordersMatrix.SetItem(i, j, GetBorderInfo(fieldView, i, j));
			}
		}
		
		return bordersMatrix;
	}

    private static BorderInfo GetBorderInfo(ICandyFieldView fieldView, int x, int y)
	{
		// Example: corner (3, 2) checks cells (2,1), (3,1), (3,2) and (2,2).
		bool leftTopIsFree = fieldView.CellIsFree(x - 1, y - 1);
		bool rightTopIsFree = fieldView.CellIsFree(x, y - 1);
		bool rightBottomIsFree = fieldView.CellIsFree(x, y);
		bool leftBottomIsFree = fieldView.CellIsFree(x - 1, y);
		int freeCount = (leftTopIsFree ? 1 : 0) + 
			(rightTopIsFree ? 1 : 0) + 
				(rightBottomIsFree ? 1 : 0) + 
					(leftBottomIsFree ? 1 : 0);
		
		if (freeCount == MaxCount || freeCount == 0)
			return null;
		
		BorderStatus borderStatus = GetBorderStatus(freeCount, leftTopIsFree, rightTopIsFree, rightBottomIsFree, leftBottomIsFree);
		BorderQuarter angle = GetRotationAngle(borderStatus, leftTopIsFree, rightTopIsFree, rightBottomIsFree, leftBottomIsFree);
		
		return new BorderInfo(borderStatus, angle);
	}
	
	private static BorderStatus GetBorderStatus(int freeCount, bool leftTopIsFree, bool rightTopIsFree, bool rightBottomIsFree, bool leftBottomIsFree)
	{
		switch (freeCount)
		{
		case 1:
			return BorderStatus.ConerInner;
		case 2:
			// Equal top-left and bottom-right flags with exactly two free cells mean the free pair
			// is a diagonal. For example, leftTop and rightBottom free gives ConerInnerDouble,
			// while leftTop and rightTop free gives Linear.
			return leftTopIsFree == rightBottomIsFree ? BorderStatus.ConerInnerDouble : BorderStatus.Linear;
		default:
			return BorderStatus.CornerOuter;
		}
	}
	
	private static BorderQuarter GetRotationAngle(BorderStatus borderStatus, bool leftTopIsFree, bool rightTopIsFree, bool rightBottomIsFree, bool leftBottomIsFree)
	{
		switch (borderStatus)
		{
			case BorderStatus.ConerInner:
				// The quarter names the single free cell: rightTop gives Second, rightBottom
				// Third, leftBottom Fourth, and otherwise leftTop gives First.
				if (rightTopIsFree)
					return BorderQuarter.Second;
				if (rightBottomIsFree)
					return BorderQuarter.Third;
				if (leftBottomIsFree)
					return BorderQuarter.Fourth;
				return BorderQuarter.First;
			case BorderStatus.ConerInnerDouble:
				// Only leftTop matters here. The leftTop/rightBottom diagonal gives First, and the
				// rightTop/leftBottom diagonal gives Second.
				return leftTopIsFree ? BorderQuarter.First : BorderQuarter.Second;
			case BorderStatus.Linear:
				if (leftTopIsFree && rightTopIsFree)
					return BorderQuarter.Second;
				if (rightTopIsFree && rightBottomIsFree)
					return BorderQuarter.Third;
				if (rightBottomIsFree && leftBottomIsFree)
					return BorderQuarter.Fourth;
				return BorderQuarter.First;
			case BorderStatus.CornerOuter:
				// An outer corner has exactly one blocked cell. leftTop blocked gives Third,
				// rightTop Fourth, rightBottom First, and leftBottom Second.
				if (!leftTopIsFree)
					return BorderQuarter.Third;
				if (!rightTopIsFree)
					return BorderQuarter.Fourth;
				if (!rightBottomIsFree)
					return BorderQuarter.First;
				return BorderQuarter.Second;
			default:
				return BorderQuarter.First;
		}
	}
	#endregion
}
