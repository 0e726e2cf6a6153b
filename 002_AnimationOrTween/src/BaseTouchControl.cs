/*
 * Turns the first touch into a field cell index on each call. Processing resets TouchIndex to the
 * sentinel (-100, -100), reads the first touch and, by phase, calls overridable hooks that
 * subclasses fill in. Subclasses set StartIndex and CandyGlow when the touch begins and may
 * overwrite TouchIndex. The caller gets the sentinel unless a hook chose a cell during this call.
 */
using UnityEngine;
public class BaseTouchControl : ITouchControlState
{
    protected Camera Camera;
    protected CandyFieldView FieldView;
    protected float CellLength;
    protected Index2D StartIndex;
    protected Index2D TouchIndex;
    protected ICandyView CandyGlow;
    
    public BaseTouchControl()
    {
        Camera = Object.FindObjectOfType<GameCamera>().camera;
        FieldView = Object.FindObjectOfType<CandyFieldView>();

        // Screen positions of two opposite corners of the field, found by stepping half the field
        // size each way from its centre.
        Vector3 a = Camera.WorldToScreenPoint(FieldView.transform.position - (Vector3)FieldView.FieldDimensions * 0.5f);
        Vector3 b = Camera.WorldToScreenPoint(FieldView.transform.position + (Vector3)FieldView.FieldDimensions * 0.5f);

        // Half of one ninth of the field's on-screen width, e.g. a field 900 pixels wide gives 900
        // / 9 * 0.5 = 50 pixels, used as the minimum drag distance.
        CellLength = (b - a).x / 9f * 0.5f;
    }

    public virtual Index2D Processing(TouchContolType type)
    {
        TouchIndex = new Index2D(-100, -100);
        // Indexing element 0 requires at least one touch to exist whenever Processing is called.
        InputUtils.TouchInfo t = InputUtils.Touches()[0];
        
        if (t.Phase == TouchPhase.Began)
        {
            TouchBegan(t.StartPosition);
        }

        if (t.Phase == TouchPhase.Moved)
        {
            // Candy swipes are judged while the finger moves, while boosters below are judged only
            // on release or cancel.
            if (type == TouchContolType.Candy)
                TochCandy(t.Position, t.Distance);
        }

        if (t.Phase == TouchPhase.Ended || t.Phase == TouchPhase.Canceled)
        {
            if (type == TouchContolType.Booster)
                TochBooster(t.Position);
        }
        
        if(t.Phase == TouchPhase.Ended || t.Phase == TouchPhase.Canceled)
        {
            if (CandyGlow != null)
                CandyGlow.HideGlow();
        }

        return TouchIndex;
    }

    protected virtual void TouchBegan(Vector2 position)
    {

    }

    protected virtual void TochCandy(Vector2 position, float distance)
    {

    }

    protected virtual void TochBooster(Vector2 position)
    {

    }
}
