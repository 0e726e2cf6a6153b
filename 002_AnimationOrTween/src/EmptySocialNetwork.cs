/*
 * A do-nothing ISocialNetwork. It reports empty platform and app ids, a null user id and token,
 * and is never logged in or ready, and every request method returns without calling any callback.
 * Its events are declared but never raised here, so subscribers get no authorization or readiness
 * signal from it.
 */
using System;
    public class EmptySocialNetwork : ISocialNetwork
    {
        public const string EmptySocialNetworkId = "";

        public event Action<string> OnUserAuthorized;
        public event Action OnUserAuthorizationFailed;
        public event Action SocialNetworkReady;
        public event Action AccessTokenExpired;

        public string Platform
        {
            get { return string.Empty; }
        }

        public string AppId
        {
            get { return string.Empty; }
        }

        public string UserId
        {
            get { return null; }
        }

        public string AccessToken
        {
            get { return null; }
        }

        public bool IsLoggedIn
        {
            get { return false; }
        }

        public bool IsReady
        {
            get { return false; }
        }

        /// <summary>
        /// Neither callback nor onError is called, so a flow that only continues inside a callback
        /// stops here.
        /// </summary>
        public void SendAppRequest(string userId, string text, string key, AppRequestType type, Action<string> callback, Action<string> onError = null)
        {
            
        }

        public void PostToWall(string message, string url, Action<string> callback)
        {
        }

        public void GetOnlineFriends(Action<string[]> onSuccess, int limit = -1, bool mobileOnly = false, Action<string> onError = null)
        {
        }

        public void GetAllFriends(Action<SocialUserInfo[]> onSuccess, int limit = -1, Action<string> onError = null)
        {
        }

        public void GetAppFriends(Action<string[]> onSuccess, Action<string> onError = null)
        {
        }

        public void LogOut()
        {
        }

        public void GetUserProfiles(string[] ids, Action<SocialUserInfo[]> onSuccess, Action<string> onError = null)
        {
        }

        /// <summary>
        /// No authorization is attempted and no event fires, so OnUserAuthorizationFailed
        /// subscribers are not told either.
        /// </summary>
        public void Autorize()
        {
        }
    }
