/*
 * Final step of a booster tutorial: moves the named booster from the game window into the tutorial
 * popup, shown but not clickable, and waits for the player to tap one of the step's candies. The
 * tap fires the booster on that cell, and Hide returns the booster to its original parent.
 * Subclasses must set boosterName before calling Init, because Init matches it against booster
 * names.
 */
using System.Linq;
using UnityEngine;

public class TutorBoosterComplete : TutorMessage
{
    protected string boosterName;
    private PartBooster _booster;
    private Transform _boosterParent;

    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
        var boosters = GameObject.Find("WindowGame").GetComponentsInChildren<PartBooster>();
        // Only the first booster with a matching name is moved; the loop stops there.
        foreach (var b in boosters)
        {
            if (b.name != boosterName) continue;
            _booster = b;
            _boosterParent = _booster.transform.parent;
            _booster.transform.parent = Body.transform;
            _booster.gameObject.SetActive(false);
            _booster.TutorCount = 0;
            _booster.UpdateItem(_booster.Id);
            _booster.gameObject.SetActive(true);
            // The collider is off, so the booster itself can't be clicked; the step is finished
            // through the candy tap in OnUpdate.
            _booster.collider.enabled = false;
            _booster.transform.localScale = _boosterParent.localScale;
            _booster.transform.GetChild(0).localScale = Vector3.one;
            break;
        }
    }

    protected override void Open()
    {
        base.Open();

        TouchControl.Instance.State = TouchControl.StateType.TutorBooster;
    }

    protected override void OnUpdate()
    {
        var index = TouchControl.Instance.Processing(TouchContolType.Candy);

        if (!TouchControl.Instance.ContainsItem(index) || !TutorController.Data.Candies.Contains(index))
            return;

        EventsBus.Publish(new HideHintEvent());
        _booster.PublishEvent(index);
        OpenNext = true;
        TutorController.Hide();
    }

    public override void Hide()
    {
        _booster.transform.parent = _boosterParent;
        _booster.gameObject.SetActive(false);
        _booster.gameObject.SetActive(true);
        _booster.transform.localScale = Vector3.one;
        _booster.transform.GetChild(0).localScale = Vector3.one;
        base.Hide();
    }
}
