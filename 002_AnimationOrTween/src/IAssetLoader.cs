using System;

/// <summary>
/// Loads one asset; GetAsset gives it once IsDone is true.
/// </summary>
public interface IAssetLoader
{
    bool IsDone { get; }

    UnityEngine.Object GetAsset();

    UnityEngine.Object GetAsset(Type type);
}
