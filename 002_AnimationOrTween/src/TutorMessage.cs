/*
 * Base tutorial popup: shows a translated message at an anchored position, cuts highlight masks
 * over the step's candies, and waits for either the OK button or the shown move. Show registers
 * the popup, switches TouchControl to the tutorial state and pushes OnUpdate as the per-frame
 * callback; Hide and Destroy undo these. Finishing goes through TutorManager.Hide, and Close
 * publishes StartNextTutorEvent(true) only when OpenNext was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TutorMessage : BaseWidget
{
    protected TutorManager TutorController;
    protected CandyFieldView FieldView;
    protected TutorHand _hand;

    private GameObject _mask;
    private GameObject _maskParent;
    private UIAnchor _anchor;
    private Camera _tkCamera;
    private Camera _nguiCAmera;
    protected bool OpenNext;

    protected override void Init()
    {
        Folder += "Tutors/";
        TutorController = TutorManager.Instance;
        base.Init();
        _anchor = Body.transform.FindChild("Body").GetComponent<UIAnchor>();
        _hand = Body.GetComponentInChildren<TutorHand>();
        _mask = Body.GetComponentInChildren<tk2dUIMask>().gameObject;
        _maskParent = _mask.transform.parent.gameObject;
        _tkCamera = UnityEngine.Object.FindObjectOfType<tk2dCamera>().camera;
        _nguiCAmera = UnityEngine.Object.FindObjectOfType<UICamera>().camera;

        FieldView = UnityEngine.Object.FindObjectOfType<CandyFieldView>();
    }

    protected virtual bool IsPausable
    {
        get { return false; }
    }

    public override void Show()
    {
        base.Show();

        PopupManager.Add(Body, IsPausable);

        OpenNext = false;
        // The OK button appears only for steps with no candies; candy steps are finished by the
        // move in OnUpdate.
        Buttons["Ok"].gameObject.SetActive(TutorController.Data.Candies.Count == 0);
        _anchor.relativeOffset = TutorController.Data.Position;
        _anchor.enabled = true;

        TouchControl.Instance.State = TouchControl.StateType.Tutor;
        TouchControl.Instance.Subscribers.Add(OnUpdate);
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["Message"].text = Translator.Translate(TutorController.Data.TextKey);
    }

    protected override void Open()
    {
        base.Open();

        // Each candy gets its own clone of the template mask. The hand is drawn only for one or
        // two candies, from the first mask to the last. One candy gives equal points, so TutorHand
        // uses its single-target rising stroke; three or more candies get no hand.
        if (TutorController.Data.Candies.Count > 0)
        {
            var list = new List<Index2D>();
            var pointList = new List<Vector2>();
            _mask.SetActive(true);
            foreach (var candiesIndex in TutorController.Data.Candies)
            {
                pointList.Add(CreateMask(GameFieldHelper.IndexToWorld(candiesIndex, FieldView.FieldDimensions, 0f, 0f)));
                list.Add(candiesIndex);
            }
            FieldView.OnShowHint(list);

            if (pointList.Count < 3)
            {
                _hand.SetLinePoints(pointList[0], pointList[pointList.Count - 1]);
                _hand.Play();
            }
        }
        // Hides the template again whether or not clones were made; Hide later destroys every mask
        // except this one.
        _mask.SetActive(false);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Ok":
                OpenNext = true;
                TutorController.Hide();
                break;
        }
    }

    public override void Hide()
    {
        _hand.Stop();
        EventsBus.Publish(new HideHintEvent());

        TouchControl.Instance.State = TouchControl.StateType.Default;
        TouchControl.Instance.Subscribers.Remove(OnUpdate);

        var masks = Body.GetComponentsInChildren<tk2dUIMask>().Where(mask => mask.gameObject != _mask);
        foreach (var mask in masks)
        {
            NGUITools.Destroy(mask.gameObject);   
        }
        base.Hide();
    }

    protected override void Close()
    {
        PopupManager.Remove(Body, IsPausable);
        base.Close();
        if (OpenNext)
            EventsBus.Publish(new StartNextTutorEvent(true));
    }

    public override void Destroy()
    {
        PopupManager.Remove(Body, IsPausable);
        TouchControl.Instance.Subscribers.Remove(OnUpdate);
        base.Destroy();
    }

    protected virtual void OnUpdate()
    {
        var index = TouchControl.Instance.Processing(TouchContolType.Candy);

		if (!TouchControl.Instance.ContainsItem(index) || !TutorController.Data.Candies.Contains(index))
        {
			return;
        }

        // OpenNext stays false on this path, so Close publishes no StartNextTutorEvent for this
        // step; the move is sent with the current touch direction.
        EventsBus.Publish(new MoveActionEvent(index, InputUtils.Touches()[0].Direction, MoveActionResultCallback));
        TutorController.Hide();
    }

    private void MoveActionResultCallback(bool moveSuccessed) {
        if (moveSuccessed) {
            GameSoundsManager.PlayWrightUserActionEffect();
        } else {
            GameSoundsManager.PlayWrongUserActionEffect();
        }
    }

    private Vector2 CreateMask(Vector2 target)
    {
        var mask = NGUITools.AddChild(_maskParent, _mask).GetComponent<tk2dUIMask>();
        // Maps the candy from the field camera's world space to screen space and then into the UI
        // camera's world space, and afterwards forces local z to 1.
        mask.transform.position = _nguiCAmera.ScreenToWorldPoint(_tkCamera.WorldToScreenPoint(target));
        mask.transform.localPosition = new Vector3(mask.transform.localPosition.x, mask.transform.localPosition.y, 1f);
        var zoom = UnityEngine.Object.FindObjectOfType<GameCamera>().GetComponent<tk2dCamera>().ZoomFactor;
        mask.size = ConstantsForResolution.TutorMaskSize[GUIResolution.ResolutionIndex] * zoom;
        mask.Build();
        // Returns the mask's local position, which Open passes on to the hand.
        return mask.transform.localPosition;
    }

    public override void OnBackAction()
    {
        // do nothing in case of tutorial
    }
}
