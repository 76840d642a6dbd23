/*
 * Holder exposing a loaded Unity AssetBundle as a public field.
 */
using UnityEngine;

public class AssetBundleResource
{
    public AssetBundle m_AssetBundle;
}
