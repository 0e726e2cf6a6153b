/*
 * Loads an asset from Resources on each GetAsset call. IsDone is always true because
 * Resources.Load returns synchronously.
 */
using UnityEngine;
using System;

public class ResourcesAssetLoader : IAssetLoader
{
    private readonly string _assetPath;
    public ResourcesAssetLoader(string assetPath)
    {
        _assetPath = assetPath;
    }

    public bool IsDone
    {
        get { return true; }
    }

    public UnityEngine.Object GetAsset()
    {
        return Resources.Load(_assetPath);
    }

    public UnityEngine.Object GetAsset(Type type)
    {
        return Resources.Load(_assetPath, type);
    }
}
