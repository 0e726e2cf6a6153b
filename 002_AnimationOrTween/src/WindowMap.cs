/*
 * Shows the chapter map. Init builds island objects stacked upward and hands them to a
 * MapScroller. While the window is shown, the scroller is updated on each manager update, and the
 * money, stars, mail and offer button are kept current. Hide stops scroller updates and the offer
 * listener, while the money and mail listeners stay until Close. Close also rewinds the panel
 * tween and hides the islands. Destroy releases all of these and clears the shared MapObjectPull
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowMap : BaseWindow
{
    private GameObject _mailCountBack;

    private MapScroller _mapScroller;
    private GameObject _mapParent;
    private TweenPosition _tween;

    public WindowMap()
    {

    }

    protected override void Init()
    {
        base.Init();
       // One island is built per chapter except the last; for example, with 4 chapters, Island_1
       // to Island_3 are loaded.
       int maxChapter = GameMapMetaManager.Instance.ChaptersCount - 1;
        var islands = new List<Island>();
        
        _mailCountBack = Buttons["Mail"].transform.FindChild("BtnBody").FindChild("CountBack").gameObject;
        _mapParent = GameObject.Find("IslandsContainer");
        MapObjectPull.Parent = _mapParent.transform;

        for (int i = 0; i < maxChapter; i++)
        {
            islands.Add(Instantiate("Prefabs/Map/Island_" + (i + 1), _mapParent.transform).GetComponent<Island>());

            // Each island sits on top of the one before it: if island 1 is at y 0 with height 12,
            // island 2 goes to y 12.
            islands[i].Position = new Vector3(0,
                                              i == 0
                                                  ? 0
                                                  : (islands[i - 1].Position.y + islands[i - 1].Height));
        }
        // The islands stay hidden until Show activates their container.
        _mapParent.SetActive(false);
        _mapScroller = new MapScroller(Object.FindObjectOfType<MapCamera>().camera, Object.FindObjectOfType<UICamera>().camera, islands, Labels["CommingSoonLabel"].transform.parent);

        var mixingPosition = Body.transform.FindChild("Panel").gameObject;
        _tween = mixingPosition.GetComponent<TweenPosition>();
        _tween.to = mixingPosition.transform.localPosition;
        // The panel tween slides from a start position chosen by resolution to the layout
        // position, and the panel starts at that start position; Close rewinds the tween with
        // ResetToBeginning.
        mixingPosition.transform.localPosition = _tween.from = ConstantsForResolution.MixingStartPosition[GUIResolution.ResolutionIndex];
    }

    private Transform Instantiate(string prefab, Transform parent)
    {
        // Loads the prefab from Resources, clones it, and sets the clone's parent through
        // Transform.parent, which keeps its world position.
        var result = (Object.Instantiate(Resources.Load(prefab)) as GameObject).transform;
        result.parent = parent;
        return result;
    }

    protected override void Translate(IEvent @event = null)
    {
        Labels["CommingSoonLabel"].text = Translator.Translate("mapCommingSoon");
        base.Translate(@event);
    }

    public override void Show()
    {
        base.Show();

        _mapParent.SetActive(true);
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
        Labels["AmountStars"].text = GameDbController.Instance.GetTotalStars().ToString();
        // IsOfferShow runs first and records the offer's first-open time. IsTimeOff is checked
        // only when the offer is eligible and may mark it expired.
        Buttons["Offer"].gameObject.SetActive(AppModel.StartOffer.IsOfferShow && !AppModel.StartOffer.IsTimeOff);
        UpdateMail();
        GUISoundManager.PlayOpenWindowEffect();

        MoneyService.UpdateMoneyAction += UpdateMoneyLabel;
        MailService.UpdateMailAction += UpdateMail;
        Manager.OnUpdateEvent += _mapScroller.Update;
        _mapScroller.Show();
        EventsBus.AddEventListener(typeof (BuyOfferEvent), OnBuyOffer);

        Statistic.FirstTimeWindowOpened("WindowChaptersSelect");
    }

    private void OnBuyOffer(IEvent e)
    {
        Buttons["Offer"].gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        var btnName = UIButton.current.name;
        switch (btnName)
        {
            case "Back":
                // Back returns to the previous window, falling back to the main menu when
                // OpenPrevious fails.
                if (!Manager.OpenPrevious())
                {
                    Manager.OpenWindow<WindowMain>();
                }
                break;

            case "Shop":
                Manager.ShowWidget<PopupShop>();
                break;

            case "Money":
                Manager.ShowWidget<PopupMoney>();
                break;

            case "Mail":
                Manager.ShowWidget<PopupMail>();
                break;
            case "Offer":
                Manager.ShowWidget<PopupOffer>();
                break;
        }
    }

    public override void Hide()
    {
        Manager.OnUpdateEvent -= _mapScroller.Update;
        EventsBus.RemoveEventListener(OnBuyOffer);
        base.Hide();
    }

    protected override void Close()
    {
        _tween.ResetToBeginning();
        _mapParent.SetActive(false);
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        MailService.UpdateMailAction -= UpdateMail;
        base.Close();
    }

    public override void Destroy()
    {
        MapObjectPull.Parent = null;
        Manager.OnUpdateEvent -= _mapScroller.Update;
        MoneyService.UpdateMoneyAction -= UpdateMoneyLabel;
        MailService.UpdateMailAction -= UpdateMail;
        EventsBus.RemoveEventListener(OnBuyOffer);
        base.Destroy();
    }

    private void UpdateMoneyLabel()
    {
        Labels["AmountMoney"].text = GameDbController.Instance.GetMoney().ToString();
    }

    private void UpdateMail()
    {
        Buttons["Mail"].gameObject.SetActive(MailService.IsMailAvailable);
        // The badge counts inbox items plus requests; for example, 2 + 1 shows 3. At zero, both
        // the badge and its text are cleared.
        var mailCount = MailService.IsMailAvailable
                            ? (MailService.ActualMail.Inbox.Count + MailService.ActualMail.Requests.Count)
                            : 0;
        _mailCountBack.SetActive(mailCount != 0);
        Labels["MailCount"].text = mailCount == 0 ? string.Empty : mailCount.ToString();
    }

    public override void OnBackAction()
    {
        base.OnBackAction();
       Manager.OpenWindow<WindowMain>();
    }
}
