/*
 * Self-closing popup that presents the level task: a hero sprite with the move or time limit, the
 * level targets and a mode-specific message. Translate chooses the measure word from a plural form
 * derived from the limit. Closing locks buttons and starts the tutorial before the base close.
 */
using System;
using UnityEngine;

public class PopupTask : PopupSelfClosing
{
    private enum wordForm { Form_1, Form_2_4, Form_5_0 }

    private UISprite _hero;

    private PartTargetShow[] _targets;
    private wordForm _form;

    protected override void Init()
    {
        base.Init();

        _hero = Body.transform.FindChild("Body").FindChild("Hero").GetComponent<UISprite>();

        CreateGroup<PartTargetShow>(Enum.GetValues(typeof(TargetType)).Length - 1);

        _targets = Body.GetComponentsInChildren<PartTargetShow>();
    }

    public override void Show()
    {
        base.Show();

        // The sprite is swapped and made pixel-perfect with free aspect, then locked to
        // height-based aspect and restored to its old height, so the new art keeps its proportions
        // at the previous size.
        int height = _hero.height;
        _hero.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        _hero.spriteName = AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "DogTime" : "DogMoves";
        _hero.MakePixelPerfect();
        _hero.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        _hero.height = height;

        Labels["AmountLabel"].text = (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? AppModel.LevelModel.Metadata.TimeLimit : AppModel.LevelModel.Metadata.MoveLimit).ToString();

        foreach (var target in _targets)
        {
            target.Show();
        }
        Statistic.FirstTimeWindowOpened("PopupTask");
    }

    protected override void Translate(IEvent @event = null)
    {
        _form = FindForm((AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? AppModel.LevelModel.Metadata.TimeLimit : AppModel.LevelModel.Metadata.MoveLimit).ToString());

        // GameMode is zero-based, so the first mode reads the key taskMessage1.
        string message = Translator.Translate("taskMessage" + ((int)AppModel.LevelModel.Metadata.GameMode + 1));

        if (AppModel.LevelModel.Metadata.GameMode == GameMode.LightUp)
        {
            // Only the first LightUp item sets the {item} word; ids not listed leave the
            // placeholder in the text.
            switch (AppModel.LevelModel.Metadata.LightUpItems[0].Id)
            {
                case 2:
                case 3:
                    message = message.Replace("{item}", Translator.Translate("taskJelly"));
                    break;
                case 7:
                    message = message.Replace("{item}", Translator.Translate("taskBubble"));
                    break;
                case 5:
                    message = message.Replace("{item}", Translator.Translate("taskIce"));
                    break;
                case 13:
                    message = message.Replace("{item}", Translator.Translate("taskPopcorn"));
                    break;
            }
        }

        Labels["PopupName"].text = Translator.Translate("taskPopupName");
        Labels["Message"].text = message;

        // The key joins the measure kind and the enum name, e.g. "taskMeasureMoveForm_2_4".
        Labels["MeasureLabel"].text = Translator.Translate("taskMeasure" + (AppModel.LevelModel.Metadata.IsTimeLimitedLevel ? "Time" : "Move") + _form);
    }

    protected override void Close()
    {
        TutorManager.LockButton(true);

        TutorManager.Instance.Show(null);

        base.Close();
    }

    private wordForm FindForm(string amount)
    {
        // Uses the last two digits: 11 to 14 give Form_5_0. Otherwise the last digit decides: 1
        // gives Form_1, 2 to 4 give Form_2_4, and anything else gives Form_5_0. So 112 gives 12
        // and Form_5_0, 21 gives 1 and Form_1, and 3 gives Form_2_4.
        int num = int.Parse(amount.Length > 2 ? amount.Substring(amount.Length - 2) : amount);

        if (num > 10 && num < 15)
        {
            return wordForm.Form_5_0;
        }

        if (amount.Length > 1)
        {
            num %= 10;
        }

        if (num == 1)
        {
            return wordForm.Form_1;
        }

        if (num > 1 && num < 5)
        {
            return wordForm.Form_2_4;
        }

        return wordForm.Form_5_0;
    }
}
