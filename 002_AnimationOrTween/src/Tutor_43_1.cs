/// <summary>
/// Before opening, adds the cell at y + 1 from each portal entry to the step's candies; the empty
/// OnUpdate leaves touches unhandled.
/// </summary>
public class Tutor_43_1 : TutorMessage
{
    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
    }

    protected override void Open()
    {
        var list = AppModel.LevelModel.Metadata.Portals;
        foreach (var metadata in list)
        {
            TutorController.Data.Candies.Add(new Index2D(metadata.Entry.x, metadata.Entry.y + 1));
        }
        base.Open();
    }

    protected override void OnUpdate()
    {
        
    }
}
