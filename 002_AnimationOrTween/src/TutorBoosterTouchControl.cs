/*
 * Touch state used during booster tutorials: it records the cell under a touch start and ignores
 * candy swipes and booster touches.
 */
using UnityEngine;

public class TutorBoosterTouchControl : BaseTouchControl
{
    protected override void TouchBegan(Vector2 position)
    {
        TouchIndex = GameFieldHelper.WorldToIndex(Camera.ScreenToWorldPoint(position), FieldView.FieldDimensions);
    }

    protected override void TochCandy(Vector2 position, float distance)
    {
    }

    protected override void TochBooster(Vector2 position)
    {
    }
}
