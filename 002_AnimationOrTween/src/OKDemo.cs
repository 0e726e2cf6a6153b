/*
 * An immediate-mode test screen for OKSocialNetwork. Start subscribes to its authorization events,
 * and each OnGUI pass lays out a column of buttons for login, token, user id, logout and the
 * friend queries, followed by a label and a text area that show results. Results and errors are
 * prepended to the shared text, so the newest appears first.
 */
using UnityEngine;

public class OKDemo : MonoBehaviour
{
    float buttonYSize;
    float buttonXSize;
    float buttonBorder;
    float buttonYIncrement;
    float currentY;
    
    private string text = string.Empty;

    private string label = string.Empty;

    void Start()
    {
        OKSocialNetwork.Instance.OnUserAuthorizationFailed += () =>
        {
            AppendText("Authorization faled");
        };
        OKSocialNetwork.Instance.OnUserAuthorized += (str) =>
        {
            AppendText("User authorized " + str);
        };
    }

    void OnGUI()
    {
        // RefreshUI must run first in every pass because it resets currentY and recomputes the
        // width from the current screen size.
        RefreshUI();

        if (GUI.Button(NextButtonRect(), "1. Login"))
        {
            OKSocialNetwork.Instance.Autorize();
        }

        if (GUI.Button(NextButtonRect(), "2. Access Token"))
        {
            label = OKSocialNetwork.Instance.AccessToken;
        }

        if (GUI.Button(NextButtonRect(), "3. UserId"))
        {
            label = OKSocialNetwork.Instance.UserId;
        }

        if (GUI.Button(NextButtonRect(), "4. Logout"))
        {
            OKSocialNetwork.Instance.LogOut();
        }

        if (GUI.Button(NextButtonRect(), "5. Get app friends"))
        {
            OKSocialNetwork.Instance.GetAppFriends(ids =>
            {
                foreach (var id in ids)
                {
                    AppendText(id);
                }
            }, s => AppendText(s));
        }

        if (GUI.Button(NextButtonRect(), "6. Get profiles"))
        {
            OKSocialNetwork.Instance.GetUserProfiles(new [] { "100000000001", "100000000002"}, infos =>
            {
                foreach (var info in infos)
                {
                    AppendText(info.ToString());
                }
            }, s => AppendText(s));
        }

        if (GUI.Button(NextButtonRect(), "7. Get all frinends"))
        {
            OKSocialNetwork.Instance.GetAllFriends(infos =>
            {
                foreach (var info in infos)
                {
                    AppendText(info.ToString());
                }
            }, -1, AppendText);
        }

        GUI.Label(NextButtonRect(), label);
        var rect = NextButtonRect();
        rect.height *= 3;
        GUI.TextField(rect, text);
    }

    private void AppendText(string str)
    {
        // After appending A and then B, the field reads B, a line break, then A.
        text = str + "\n" + text;
    }

    private void RefreshUI()
    {
        buttonBorder = 2;
        buttonYSize = 51;
        // Starting one button height above zero puts the first NextButtonRect at y = -51 + 53 = 2,
        // equal to the border.
        currentY = -buttonYSize;
        buttonXSize = Screen.width - (buttonBorder * 2);
        buttonYIncrement = buttonYSize + buttonBorder;
    }

    private Rect NextButtonRect()
    {
        // Each call advances currentY by one button plus the border, so rows sit at y 2, 55, 108
        // and so on.
        return new Rect(buttonBorder, (currentY = currentY + buttonYIncrement), buttonXSize, buttonYSize);
    }
}
