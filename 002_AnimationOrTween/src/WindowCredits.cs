/*
 * Credits window that fills its labels from translations and slowly scrolls the list to the end
 * over 20 seconds of unscaled time after opening. The scroll runs through Manager.OnUpdateEvent
 * and unsubscribes itself once the player drags or the time is used up. Hide and Destroy also
 * unsubscribe.
 */
using UnityEngine;

public class WindowCredits : BaseWindow
{
    private const float UpdateTime = 20f;
    private float _currentUpdateTime;

    private UIScrollView _scrollView;

    protected override void Init()
    {
        base.Init();
        _scrollView = Body.GetComponentInChildren<UIScrollView>();
    }

    protected override void Open()
    {
        base.Open();
        _currentUpdateTime = UpdateTime;
        Manager.OnUpdateEvent += OnUpdate;
    }

    public override void Hide()
    {
        Manager.OnUpdateEvent -= OnUpdate;
        base.Hide();
    }

    public override void Destroy()
    {
        Manager.OnUpdateEvent -= OnUpdate;
        base.Destroy();
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Version"].text = Translator.Translate("creditsVersion").Replace("{version}", TrackedBundleVersion.current.version);
        Labels["Participants"].text = Translator.Translate("creditsParticipants").Replace("{version}", TrackedBundleVersion.current.version);
        Labels["License"].text = Translator.Translate("creditsLicense");
        Labels["Privacy"].text = Translator.Translate("creditsPrivacy");
        // Runs 0.1 s later on unscaled time, so the scrollbars are refreshed after the labels
        // above have been set.
        TaskManager.Instance.AddTask(new RunActionTask(() =>
        {
            _scrollView.UpdateScrollbars(true);
        }), 0.1f, timeoutMode: TaskManager.TimeoutMode.Unscaled);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Back":
                Manager.OpenPrevious();
                break;
            case "License":
                Application.OpenURL(Translator.Translate("terms_of_service"));
                break;
            case "Privacy":
                Application.OpenURL(Translator.Translate("privacy_policy"));
                break;
        }
    }

    private void OnUpdate()
    {
        // A drag stops the auto-scroll for the rest of this opening; Open subscribes again the
        // next time.
        if (_scrollView.isDragging || _currentUpdateTime <= 0)
        {
            Manager.OnUpdateEvent -= OnUpdate;
            return;
        }

        _currentUpdateTime -= Time.unscaledDeltaTime;
        // The drag amount grows linearly from 0 to 1: after 5 seconds, 15 remain, giving 1 - 15/20
        // = 0.25.
        _scrollView.SetDragAmount(0, 1 - (_currentUpdateTime / UpdateTime), false);
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
        Manager.OpenPrevious();
    }
}
