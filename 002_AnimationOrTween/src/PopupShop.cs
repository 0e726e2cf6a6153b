/*
 * Builds shop pages by cloning the first child of the UICenterOnChild container once per page.
 * Each page is filled with up to 25 of 72 PartShop items, then the container is recentered and the
 * template destroyed.
 */
using UnityEngine;

public class PopupShop : BasePopup
{
    protected override void Init()
    {
        base.Init();

        int countObject = 72;
        int limItem = 25;

        // 72 items at 25 per page gives Ceil(2.88) = 3 pages, holding 25, 25 and 22 items.
        float ostatok = Mathf.Ceil((float)countObject / (float)limItem);

        var center = Body.GetComponentInChildren<UICenterOnChild>().gameObject;
        var boosterPrefab = center.transform.GetChild(0).gameObject;

        for (int i = 0; i < ostatok; i++)
        {
            var go = NGUITools.AddChild(center, boosterPrefab);
            go.name = i.ToString();
            CreateGroup<PartShop>(go, countObject <= limItem ? countObject : limItem);
            countObject -= limItem;
        }

        center.GetComponentInChildren<UICenterOnChild>().Recenter();

        NGUITools.Destroy(boosterPrefab);
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "Close":
                Manager.HideWidget<PopupShop>();
                break;
        }
    }
}
