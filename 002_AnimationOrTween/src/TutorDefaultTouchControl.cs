/*
 * Touch state for tutorial steps: it reports a cell only when the player swipes from one of the
 * step's highlighted candies toward another of them. A touch start makes the candy glow, a long
 * enough move checks the direction, and a release hides the glow.
 */
using UnityEngine;

public class TutorDefaultTouchControl : BaseTouchControl
{
    public override Index2D Processing(TouchContolType type)
    {
        // Reset on every call, so only the frame that accepts a swipe returns a real cell.
        TouchIndex = new Index2D(-100, -100);
        var touch = InputUtils.Touches()[0];
        if (touch.Phase == TouchPhase.Began)
        {
            TouchBegan(touch.StartPosition);
            return TouchIndex;
        }
        if (touch.Phase == TouchPhase.Moved && type == TouchContolType.Candy)
        {
            TochCandy(touch.StartPosition, touch.Distance, touch.Direction);
        }
        if (touch.Phase == TouchPhase.Canceled || touch.Phase == TouchPhase.Ended)
        {
            if (CandyGlow != null)
                CandyGlow.HideGlow();
        }
        return TouchIndex;
    }

    protected override void TouchBegan(Vector2 position)
    {
        StartIndex = GameFieldHelper.WorldToIndex(Camera.ScreenToWorldPoint(position), FieldView.FieldDimensions);
        if (!TutorManager.Instance.Data.Candies.Contains(StartIndex))
            return;
        CandyGlow = FieldView.CandyViews.GetItem(StartIndex);
        if (CandyGlow != null)
            CandyGlow.ShowGlow(GlowMode.Show);
    }

    private void TochCandy(Vector2 position, float distance, InputUtils.TouchDirection direction)
    {
        var index = GameFieldHelper.WorldToIndex(Camera.ScreenToWorldPoint(position), FieldView.FieldDimensions);
        if (CandyGlow != null)
            CandyGlow.HideGlow();
        if (!TutorManager.Instance.Data.Candies.Contains(index) || distance < CellLength)
            return;
        foreach (var item in TutorManager.Instance.Data.Candies)
        {
            if (item == index) continue;
            if (Direction(index, item) != direction) continue;
            EventsBus.Publish(new HideHintEvent());
            // Reports the start cell once; StartIndex is cleared below, so later Moved frames of
            // the same touch yield the no-result index.
            TouchIndex = StartIndex;
            break;
        }
        StartIndex = new Index2D(-100, -100);
    }

    protected override void TochBooster(Vector2 position)
    {
    }

    /// <summary>
    /// Compares columns first: a=(2,3), b=(2,4) gives Top, while a=(2,3), b=(1,5) gives Left,
    /// because once the columns differ only x is looked at.
    /// </summary>
    private InputUtils.TouchDirection Direction(Index2D a, Index2D b)
    {
        if (a.x == b.x)
            return (a.y < b.y) ? InputUtils.TouchDirection.Top : InputUtils.TouchDirection.Bottom;
        return (a.x < b.x) ? InputUtils.TouchDirection.Right : InputUtils.TouchDirection.Left;
    }
}
