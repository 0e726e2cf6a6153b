/*
 * Returns the neighbouring grid index one step in a swipe direction. Top decreases y, Bottom
 * increases it, Right increases x, and Left decreases it; any other direction returns an unchanged
 * copy. Example: (4,4) with Top gives (4,3).
 */
using InputUtils = briveRaUtils.InputUtils;

public static class Index2DUtility {

    #region Methods

    public static Index2D GetIndexFromDirection(Index2D index, InputUtils.TouchDirection direction) {
        int x = index.x;
        int y = index.y;

        switch (direction) {
            case InputUtils.TouchDirection.Top:
                y--;
                break;
            case InputUtils.TouchDirection.Right:
                x++;
                break;
            case InputUtils.TouchDirection.Bottom:
                y++;
                break;
            case InputUtils.TouchDirection.Left:
                x--;
                break;
        }

        return new Index2D(x, y);
    }
    #endregion

}
