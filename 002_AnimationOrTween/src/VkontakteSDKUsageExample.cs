/*
 * Test screen drawn with IMGUI. It stacks full-width buttons that run the VK setup and call
 * SocialNetwork.Get for login, logout, token, user id, profiles and friends. Results and errors
 * build up in one text field below, and the logged-in label comes from polling. The layout
 * counters are reset at the start of every OnGUI pass, and each control then takes the next slot
 * down.
 */
using System;
using System.Linq;
using UnityEngine;

public class VkontakteSDKUsageExample : MonoBehaviour
{
    private bool isLoggined;
    private float buttonYSize;
    private float buttonXSize;
    private float buttonBorder;
    private float buttonYIncrement;
    private float currentY;
    private string text = string.Empty;

    void Start()
    {
        LogConsole.Initialize();
        // These VkManager messages are added at the end of the log, while the request callbacks
        // below put theirs at the front, so the log is not in time order. The handlers are never
        // removed.
        VkManager.requestFailedEvent += (s, s1) => text += s + " : " + s1 + "\n";
        VkManager.loginSucceededEvent += (s, s1) => text += s + " : " + s1 + "\n";
        VkManager.requestSucceededEvent += (s, s1) => text += s + " : " + s1 + "\n";
    }

    void OnGUI()
    {
        // Must run before the first NextButtonRect in each pass. It resets currentY; without it,
        // the buttons would move further down every frame.
        RefreshUI();
        if (GUI.Button(NextButtonRect(), "0. INIT"))
            VKAndroid.Init("YOUR_VK_APP_ID", FindObjectOfType<VkManager>());
        if (GUI.Button(NextButtonRect(), "1. Login"))
            SocialNetwork.Get.Autorize();
        if (GUI.Button(NextButtonRect(), "2. Logout"))
            SocialNetwork.Get.LogOut();
        if (GUI.Button(NextButtonRect(), "3. Token"))
            text += SocialNetwork.Get.AccessToken + "\n";
        if (GUI.Button(NextButtonRect(), "4. User"))
            text += SocialNetwork.Get.UserId + "\n";
        if (GUI.Button(NextButtonRect(), "5. Get profiles"))
            SocialNetwork.Get.GetUserProfiles(new[]
            {
                "1", "2", "3"
            }, OnSuccessProfiles, error => { text = error + text; });
        if (GUI.Button(NextButtonRect(), "6. Get app friends"))
            SocialNetwork.Get.GetAppFriends(OnSuccessAppFriends, error => { text = error + text; });
        if (GUI.Button(NextButtonRect(), "7. Get all friends (10)"))
            SocialNetwork.Get.GetAllFriends(OnSuccessProfiles, 10, error => { text = error + text; });
        GUI.Label(NextButtonRect(), "Is logged in : " + isLoggined);
        Rect rect = NextButtonRect();
        // The text field takes the slot after the label, at three button heights.
        rect.height *= 3;
        GUI.TextField(rect, text);
    }

    private void OnSuccessAppFriends(string[] strings)
    {
        string log = "friends count" + strings.Length + " : ";
        foreach (var s in strings)
        {
            log = log + s + ",";
        }
        text = log + text;
    }

    private void OnSuccessProfiles(SocialUserInfo[] socialUserInfos)
    {
        // Count() is the LINQ extension here, and on an array it gives the same value as Length.
        var result = "profiles count " + socialUserInfos.Count() + "\n";
        foreach (var info in socialUserInfos)
        {
            result = result + info.ToString() + "\n";
        }
        text = result + text;
    }

    void Update()
    {
        // Polls the bridge only on every 100th frame, so the label can lag behind a login or
        // logout.
        if (Time.frameCount%100 == 0)
        {
            isLoggined = VKBridge.IsLoggined();
        }
    }

    private void CompletionHandler(string result)
    {
        Debug.Log(result);
        text = result + "\n" + text;
    }

    void RefreshUI()
    {
        buttonBorder = 2;
        buttonYSize = 51;
        currentY = -buttonYSize;
        buttonXSize = Screen.width - buttonBorder*2;
        // With a border of 2 and a height of 51, each slot is 53 pixels further down.
        buttonYIncrement = buttonYSize + buttonBorder;
    }

    Rect NextButtonRect()
    {
        // The compound assignment moves currentY before the Rect is built. Starting from -51, the
        // first control lands at y=2, the second at 55 and the third at 108.
        return new Rect(buttonBorder, currentY += buttonYIncrement, buttonXSize, buttonYSize);
    }
}
