/*
 * Wraps the AdColony SDK with one rewarded-video zone per platform. Awake configures the SDK with
 * the app and zone ids chosen for iPhone or otherwise Android, subscribes handlers to its events
 * and keeps the object across scene loads. ShowVideoAD stores the caller's callback and asks the
 * SDK to show a V4VC ad in the current zone, and OnV4VCResult later hands the result back through
 * that stored callback. Both static entry points read the zone through _instance, so Awake must
 * have run on a live instance before they are called.
 */
using System;
using UnityEngine;

    public class AdColonyManager : MonoBehaviour
    {
        [SerializeField]
        private string _androidAppId;

        [SerializeField]
        private string _iOSAppId;

        [SerializeField]
        private string _androidZoneId;

        [SerializeField]
        private string _iOSZoneId;

        private static AdColonyManager _instance;
        /// <summary>
        /// Holds only the latest ShowVideoAD callback, so a second call before a result replaces
        /// the first, which is then never invoked.
        /// </summary>
        private static Action<bool> _showVideoADCallback;

        protected void Awake()
        {
            _instance = this;
            // GetAppId and GetZoneId are read here as values, so the serialized ids must already
            // be set when Awake runs.
            AdColony.Configure(TrackedBundleVersion.current.version, GetAppId, GetZoneId);

            AdColony.OnVideoStarted += OnVideoStarted;
            AdColony.OnVideoFinished += OnVideoFinished;
            AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;
            AdColony.OnV4VCResult += OnV4VCResult;
            AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;
            DontDestroyOnLoad(gameObject);
        }

        private string GetAppId
        {
            // Any platform other than the iPhone player, the editor included, gets the Android
            // ids.
            get { return Application.platform == RuntimePlatform.IPhonePlayer ? _iOSAppId : _androidAppId; }
        }

        private string GetZoneId
        {
            get { return Application.platform == RuntimePlatform.IPhonePlayer ? _iOSZoneId : _androidZoneId; }
        }

        private void OnDestroy()
        {
            // After this the static methods have no instance to read the zone id from.
            _instance = null;
        }

        void OnVideoStarted()
        {
            DebugUtils.Log("On Video Started", DebugLevel.Debug);
        }

        void OnVideoFinished(bool adWasShown)
        {
            DebugUtils.Log("On Video Finished, and Ad was shown: " + adWasShown, DebugLevel.Debug);
        }

        void OnVideoFinishedWithInfo(AdColonyAd ad)
        {
            DebugUtils.Log("On Video Finished With Info, ad Played: " + ad.toString(), DebugLevel.Debug);
            if (ad.iapEnabled)
            {
                DebugUtils.Log("Calling Notify IAP Complete", DebugLevel.Debug);
                //Simulate IAP
                AdColony.notifyIAPComplete("ProductID", "TransactionID", null, 0d);
                DebugUtils.Log("Notified of IAP Complete", DebugLevel.Debug);
            }
        }

        void OnV4VCResult(bool success, string name, int amount)
        {
            if (success)
            {
                DebugUtils.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount, DebugLevel.Debug);
            }
            else
            {
                Debug.LogWarning("V4VC FAILED!");
            }

            // The pending callback runs at most once per result and is cleared before it runs, so a
            // result with no pending show invokes nothing and the callback may show another ad.
            var callback = _showVideoADCallback;
            _showVideoADCallback = null;
            if (callback != null)
            {
                callback(success);
            }
        }

        void OnAdAvailabilityChange(bool avail, string zoneId)
        {
            DebugUtils.Log("Ad Availability Changed to available=" + avail + " In zone: " + zoneId, DebugLevel.Debug);
        }

        public static void ShowVideoAD(Action<bool> callback)
        {
            _showVideoADCallback = callback;
            AdColony.ShowV4VC(false, _instance.GetZoneId);
        }

        public static bool IsAdAvailable()
        {
            return AdColony.IsV4VCAvailable(_instance.GetZoneId);
        }
    }
