/*
 * Rating popup that sets its translated labels and, on either button, reports the answer to
 * Statistic with the previous level number and the RatingABTest show count and index before hiding
 * itself; closing always brings up PopupTargets next.
 */
using UnityEngine;

public class PopupRating : BasePopup
{
    protected override void Translate(IEvent @event = null)
    {
        Labels["Message"].text = Translator.Translate("ratingMessage");

        Labels["Yes"].text = Translator.Translate("ratingBtnYes");
        Labels["No"].text = Translator.Translate("ratingBtnNo");
    }

    protected override void Close()
    {
        base.Close();
        Manager.ShowWidget<PopupTargets>();
    }

    protected override void OnClick()
    {
        switch (UIButton.current.name)
        {
            case "No":
                // Both branches report GameplaySettings.Level - 1, so at level 8 the statistic
                // receives 7.
                Statistic.Rating(false, GameplaySettings.Level - 1, RatingABTest.ShowCount, RatingABTest.ABIndex);
                Manager.HideWidget<PopupRating>();
                break;
            case "Yes":
                // Only the Yes answer marks RatingABTest.IsSet.
                RatingABTest.IsSet = true;
                Statistic.Rating(true, GameplaySettings.Level - 1, RatingABTest.ShowCount, RatingABTest.ABIndex);
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
                Manager.HideWidget<PopupRating>();
                break;
        }
    }
}
