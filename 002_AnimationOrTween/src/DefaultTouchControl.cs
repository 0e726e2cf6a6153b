/*
 * Maps touches onto candy cells. On touch start it records the touched cell and lights its candy.
 * During a move it reports the start cell once the drag reaches CellLength over an occupied cell.
 * For boosters it reports the cell only when the release lands on the same cell where the touch
 * began.
 */
using UnityEngine;

public class DefaultTouchControl : BaseTouchControl
{
    protected override void TouchBegan(Vector2 position)
    {
        StartIndex = GameFieldHelper.WorldToIndex(Camera.ScreenToWorldPoint(position), FieldView.FieldDimensions);
        EventsBus.Publish(new HideHintEvent());

        // Touches outside the candy grid keep StartIndex but light nothing.
        if (!FieldView.CandyViews.Contains(StartIndex))
            return;

        CandyGlow = FieldView.CandyViews.GetItem(StartIndex);
        if (CandyGlow != null)
            CandyGlow.ShowGlow(GlowMode.Show);
    }

    protected override void TochCandy(Vector2 position, float distance)
    {
        Index2D conIndex = GameFieldHelper.WorldToIndex(Camera.ScreenToWorldPoint(position), FieldView.FieldDimensions);
        if (CandyGlow != null)
            CandyGlow.HideGlow();

        // Drags shorter than CellLength, or ending outside the grid, report nothing yet.
        if (!FieldView.CandyViews.Contains(conIndex) || distance < CellLength)
            return;

        if (FieldView.CandyViews.GetItem(conIndex) != null)
            TouchIndex = StartIndex;

        // Clearing StartIndex makes later Moved events of the same drag report the sentinel, so a
        // swipe is reported once.
        StartIndex = new Index2D(-100, -100);
    }

    protected override void TochBooster(Vector2 position)
    {
        if(StartIndex == GameFieldHelper.WorldToIndex(Camera.ScreenToWorldPoint(position), FieldView.FieldDimensions))
            TouchIndex = StartIndex;
    }
}
