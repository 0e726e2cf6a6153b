/// <summary>
/// Highlights a full column: Open adds each row of the column holding the fruit candy visited last
/// by the field scan. The empty OnUpdate ignores touches.
/// </summary>
public class Tutor_20_1 : TutorMessage
{
    private int _x;

    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
    }

    protected override void Open()
    {
        FieldView.CandyViews.ForEach(FindFruit);
        for (var i = 0; i < FieldView.CandyViews.Height; i++)
        {
            TutorController.Data.Candies.Add(new Index2D(_x, i));
        }
        base.Open();
    }

    protected override void OnUpdate()
    {
        
    }

    private void FindFruit(int x, int y, ICandyView view)
    {
        if (view == null || !(view is FruitCandyView))
            return;
        _x = x;
    }
}
