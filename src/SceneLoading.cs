/*
 * Callback signature taking a float progress and an asset name, returning bool.
 */
using UnityEngine;

public delegate bool SceneLoadingCallback(float fProgress,string szAssetName);
