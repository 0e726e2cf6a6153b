/*
 * First step of a booster tutorial: lifts the named booster into the tutorial popup with a click
 * handler and a pointing hand, and finishes the step when that booster is clicked. The OK button
 * is hidden, so the booster click is the way forward. OnClick then puts the booster back under its
 * original parent, disables its collider and detaches the handler.
 */
using UnityEngine;

public class TutorBoosterInit : TutorMessage
{
    protected string boosterName;
    private EventDelegate _click;
    private PartBooster _booster;
    private Transform _boosterParent;

    protected override void Init()
    {
        Name = "TutorMessage";
        base.Init();
        var boosters = GameObject.Find("WindowGame").GetComponentsInChildren<PartBooster>();
        _click = new EventDelegate(OnClick);
        foreach (var b in boosters)
        {
            if (b.name != boosterName) continue;
            _booster = b;
            _boosterParent = _booster.transform.parent;
            _booster.transform.parent = Body.transform;
            _booster.gameObject.SetActive(false);
            _booster.TutorCount = 1;
            _booster.UpdateItem(_booster.Id);
            _booster.gameObject.SetActive(true);
            // The same EventDelegate instance is kept in _click so that OnClick can remove exactly
            // this handler later.
            _booster.GetComponent<UIButton>().onClick.Add(_click);
            _booster.collider.enabled = true;
            _booster.transform.localScale = _boosterParent.localScale;
            _booster.transform.GetChild(0).localScale = Vector3.one;
            break;
        }
        
    }

    public override void Show()
    {
        base.Show();
        Buttons["Ok"].gameObject.SetActive(false);
    }

    protected override void Open()
    {
        base.Open();
        _hand.SetLinePoints(_booster.transform.localPosition);
        _hand.Play();
    }

    protected override void OnClick()
    {
        // OnClick fires for any button in the popup; only a click on the booster itself goes on.
        if (UIButton.current.name != _booster.name)
            return;

        _booster.transform.parent = _boosterParent;
        _booster.gameObject.SetActive(false);
        _booster.gameObject.SetActive(true);
        _booster.collider.enabled = false;
        _booster.transform.localScale = Vector3.one;
        _booster.transform.GetChild(0).localScale = Vector3.one;
        UIButton.current.onClick.Remove(_click);
        OpenNext = true;
        TutorController.Hide();
    }
}
