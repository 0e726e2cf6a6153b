/*
 * A persistent scene object holding the Facebook permission list. The first instance survives
 * scene loads while later copies destroy themselves, and login results reach LoginCallback as
 * FB.IsLoggedIn rather than from the FBResult itself.
 */
using System;
using System.Text;
using UnityEngine;

public class FBBridge : MonoBehaviour
{
    public string[] Requirements;

    public static event Action<bool> LoginCallback;

    private static FBBridge _instance;
    private void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        _instance = this;
    }

    public static void Authorize()
    {
        var requerements = new StringBuilder();
        // Commas go only between items, so a, b, c becomes a,b,c and an empty array gives an empty
        // string.
        for (int i = 0;i < _instance.Requirements.Length;i++)
        {
            requerements.Append(_instance.Requirements[i]);
            if (i < _instance.Requirements.Length - 1)
            {
                requerements.Append(",");
            }
        }
        FB.Login(requerements.ToString(), OnAuthorized);
    }

    private static void OnAuthorized(FBResult result)
    {
        if (LoginCallback != null)
        {
            LoginCallback(FB.IsLoggedIn);
        }
    }
}
