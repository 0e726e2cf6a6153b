/*
 * Scene bootstrap that copies the inspector scene names into statics, initializes Translator and
 * opens the window that matches the loaded scene.
 */
using UnityEngine;

public class GUIStarter : MonoBehaviour
{
  public static string StartSceneName;
  public static string GameSceneName;

  public string StartScene;
  public string GameScene;
  public string StartWindow;
  public string SecondWindow;
  public string GameWindow;

  /// <summary>
  /// Static, so it survives scene reloads: only the first load of the start scene opens StartWindow
  /// and prepares SecondWindow, and later loads open SecondWindow.
  /// </summary>
  private static bool _isSecond;

  private void Awake()
  {
    StartSceneName = StartScene;
    GameSceneName = GameScene;
    Translator.Init();
    if (Application.loadedLevelName == StartScene)
    {
      WindowManager.Instance.OpenWindow(_isSecond ? SecondWindow : StartWindow, !_isSecond);
      if (!_isSecond)
      {
        WindowManager.Instance.PrepareWindow(SecondWindow);
      }
      ShowDailyBonusIfExists();
      _isSecond = true;
      return;
    }
    if (Application.loadedLevelName == GameScene)
    {
      WindowManager.Instance.OpenWindow(GameWindow, false);
    }
  }

  private void ShowDailyBonusIfExists()
  {
    // Each start scene load consumes at most one stored string and applies it as an award.
    if (GameDbController.Instance.HasStrings())
    {
      AwardsService.ApplyAwardWithDialog(AwardMeta.FromString(GameDbController.Instance.PopString()),
                                         true, "dailyBonusPopupName");
    }
  }
}
