/*
 * Loads asset bundles by id, tracks the loaded ones and unloads them on request. LoadBundle starts
 * a cache-aware WWW request stored under its id. Update polls every pending request, restarts a
 * failed or slow one once as a plain download, moves finished bundles into the loaded map and runs
 * each request's callback. Bundles can also be registered directly, and ids marked as kept are
 * skipped by UnloadAllBundles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleLoadingParams
{
    public string BundleId;
    public string Url;
    public int Version;
    public bool UnloadOnSceneChange;
    public Action Callback;

    public AssetBundleLoadingParams(string bundleId, string url, int version, bool unloadOnSceneChange = true, Action callback = null)
    {
        BundleId = bundleId;
        Url = url;
        Version = version;
        UnloadOnSceneChange = unloadOnSceneChange;
        Callback = callback;
    }
}

public class AssetBundlesManager : AdvancedBehaviour
{
    /// <summary>
    /// StartTime drives the timeout and IsRestarted limits retries to one. After a restart,
    /// BackLoader holds the first request so its bundle can still be used.
    /// </summary>
    private class BundleLoader
    {
        public float StartTime;
        public WWW Loader;
        public bool IsRestarted;
        public Action Callback;

        public WWW BackLoader;

        public BundleLoader(WWW loader, bool isRestarted = false, Action callback = null)
        {
            StartTime = Time.realtimeSinceStartup;
            Loader = loader;
            IsRestarted = isRestarted;
            Callback = callback;
        }
    }

    private readonly Dictionary<string, BundleLoader> _bundleLoaders = new Dictionary<string, BundleLoader>();
    private readonly Dictionary<string, AssetBundle> _assetsBundles = new Dictionary<string, AssetBundle>();

    private readonly List<string> _unloadableBundleIds = new List<string>();

    /// <summary>
    /// Timeout in seconds per pending request. The limit scales with how many are pending, so with
    /// three pending each gets 45 seconds before a restart.
    /// </summary>
    private const float LoadFromCashTimeoutForOneLoader = 15;

    private static AssetBundlesManager _instance;
    /// <summary>
    /// Created lazily: the first access builds a new GameObject carrying the component.
    /// </summary>
    public static AssetBundlesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject managerObject = new GameObject("AssetBundlesManager");
                managerObject.AddComponent<AssetBundlesManager>();
                _instance = managerObject.GetComponent<AssetBundlesManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // Keeps the manager and its loaded bundles alive across scene loads.
        DontDestroyOnLoad(this);
    }

    private void Update()
    {
        ProcessBundleLoadersFinish();
    }


    private void ProcessBundleLoadersFinish()
    {
        if (_bundleLoaders.Count == 0)
        {
            return;
        }
        List<string> loadersIdsToRemove = new List<string>();
        List<string> loadersIdsToRestart = new List<string>();
        int loaderMultiplicator = _bundleLoaders.Count;

        // Ids are collected into lists and handled after the loop, because changing the dictionary
        // while enumerating its keys would throw.
        foreach (string loaderId in _bundleLoaders.Keys)
        {
            // A download that errors or times out before it has been restarted is queued for a
            // fresh non-cached request; a restarted one that errors finishes with no bundle.
            if ((_bundleLoaders[loaderId].Loader.error != null ||
                Time.realtimeSinceStartup - _bundleLoaders[loaderId].StartTime >= loaderMultiplicator * LoadFromCashTimeoutForOneLoader) && !_bundleLoaders[loaderId].IsRestarted)
            {
                Debug.LogWarning("Error on loading bundle: " + loaderId + " error: " + _bundleLoaders[loaderId].Loader.error + " Try to restart downloading");
                loadersIdsToRestart.Add(loaderId);
            }
            else
            {
                if (!_bundleLoaders[loaderId].Loader.isDone)
                {
                    continue;
                }
                // A restarted request that failed arrives here with an error. No bundle is stored,
                // but the id is still removed and its callback still runs.
                if (_bundleLoaders[loaderId].Loader.error == null)
                {
                    if (_bundleLoaders[loaderId].Loader.assetBundle != null)
                    {
                        _assetsBundles.Add(loaderId, _bundleLoaders[loaderId].Loader.assetBundle);
                    }
                    else if (_bundleLoaders[loaderId].BackLoader != null && _bundleLoaders[loaderId].BackLoader.assetBundle != null)
                    {
                        // When the fresh download yields no bundle, the earlier cached request
                        // kept in BackLoader is used instead.
                        _assetsBundles.Add(loaderId, _bundleLoaders[loaderId].BackLoader.assetBundle);
                    }                    
                }
                loadersIdsToRemove.Add(loaderId);
            }
        }

        foreach (var failedLoaderId in loadersIdsToRestart)
        {
            WWW oldWwRequest = _bundleLoaders[failedLoaderId].Loader;
            string url = _bundleLoaders[failedLoaderId].Loader.url;
            Action callback = _bundleLoaders[failedLoaderId].Callback;
            // The entry is replaced under the same id with a plain WWW download, which bypasses
            // the version cache. It is flagged so that a further error or timeout ends it rather
            // than restarting again.
            _bundleLoaders.Remove(failedLoaderId);
            _bundleLoaders[failedLoaderId] = new BundleLoader(new WWW(url), true, callback);
            _bundleLoaders[failedLoaderId].BackLoader = oldWwRequest;
        }

        foreach (string successLoaderId in loadersIdsToRemove)
        {
            // Callbacks run only after the entry is removed, so inside a callback
            // AssetBundleIsLoading already reports false for its id.
            Action callback = _bundleLoaders[successLoaderId].Callback;
            _bundleLoaders.Remove(successLoaderId);
            if (null != callback)
            {
                callback();
            }
        }     
    }

    public void UnloadAllBundles(bool unloadAllResources = true)
    {
        if (_assetsBundles.Count == 0)
        {
            return;
        }

        List<string> keysToRemove = new List<string>();
        foreach (string key in _assetsBundles.Keys)
        {
            string key1 = key;

            // Ids registered with unloadOnSceneChange false stay loaded. The list is never shrunk,
            // so the mark lasts as long as the manager.
            if (_unloadableBundleIds.Exists(
                    s => s == key1))
            {
                continue;
            }

            // Unload(true) also destroys objects loaded from the bundle; false frees only the
            // bundle's own data.
            _assetsBundles[key].Unload(unloadAllResources);
            keysToRemove.Add(key);
        }
        foreach (string key in keysToRemove)
        {
            _assetsBundles.Remove(key);
        }
    }

    public void UnloadBundle(string bundleName, bool unloadAllResources = true)
    {
        if (!AssetBundleIsLoaded(bundleName))
        {
            return;
        }
        _assetsBundles[bundleName].Unload(unloadAllResources);
        _assetsBundles.Remove(bundleName);
    }

    public bool AssetBundleIsLoaded(string bundleName)
    {
        return _assetsBundles.ContainsKey(bundleName);
    }

    public bool AssetBundleIsLoading(string bundleName)
    {
        return _bundleLoaders.ContainsKey(bundleName);
    }

    public AssetBundle GetAssetBundle(string bundleName)
    {
        // Returns null for an id that is still loading or unknown.
        return AssetBundleIsLoaded(bundleName) ? _assetsBundles[bundleName] : null;       
    }

    public void RegisterAssetBundle(string bundleName, AssetBundle bundle, bool unloadOnSceneChange = true)
    {       
        // The keep mark is recorded even when the id is already loaded. In that case the existing
        // bundle stays and the one passed in is ignored.
        if (!unloadOnSceneChange && !_unloadableBundleIds.Exists(s => s == bundleName))
        {
            _unloadableBundleIds.Add(bundleName);
        }
        if (AssetBundleIsLoaded(bundleName))
        {
            return;
        }
        _assetsBundles.Add(bundleName, bundle);
    }
    
    public void LoadBundle(string bundleName, int version, string bundleUrl, bool unloadOnSceneChange = true, Action callback = null)
    {
        LoadBundle(new AssetBundleLoadingParams(bundleName, bundleUrl, version, unloadOnSceneChange, callback));
    }

    public void LoadBundle(AssetBundleLoadingParams bundleParams)
    {

        if (!bundleParams.UnloadOnSceneChange && !_unloadableBundleIds.Exists(
                s => s == bundleParams.BundleId))
        {
            _unloadableBundleIds.Add(bundleParams.BundleId);
        }

        // A call for an id already loaded or in flight does nothing more, and its callback is
        // dropped.
        if (AssetBundleIsLoaded(bundleParams.BundleId) || AssetBundleIsLoading(bundleParams.BundleId))
        {
            return;
        }
        // LoadFromCacheOrDownload reuses Unity's cached copy when the same URL and version were
        // stored before.
        var loader = WWW.LoadFromCacheOrDownload(bundleParams.Url, bundleParams.Version);

        _bundleLoaders.Add(bundleParams.BundleId, new BundleLoader(loader, callback: bundleParams.Callback));        
    }
}
