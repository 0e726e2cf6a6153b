/*
 * Starts an asynchronous scene load behind a preloader widget. It first stops image loading, frees
 * the candy field when leaving the game scene, and, when the target is the start scene, destroys
 * the object pool and clears both pool-initialized flags.
 */
using UnityEngine;

public static class LoadScenesHelper
{
    public static void LoadSceneWithPreloader(string scene)
    {
        ImageCashService.StopAllLoading();
        if (Application.loadedLevelName == GUIStarter.GameSceneName)
        {
            CandyFieldView.FreeField();
        }
        
        if (scene == GUIStarter.StartSceneName)
        {
            ObjectsPool.Instance.DestroyPool();
            ViewFactory.ObjectsPoolInited = false;
            ObjectsPoolInitializer.ObjectsPoolInited = false;
        }    
        WindowManager.Instance.ShowWidget<PopupPreloader>();
        Application.LoadLevelAsync(scene);        
    }
}
