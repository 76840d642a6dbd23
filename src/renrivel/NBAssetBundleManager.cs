/*
 * Loads assets out of Unity AssetBundle files under one root folder, opening each bundle once and
 * caching it by the lower-cased name used to load it. LoadAsset(path) splits the path at its last
 * slash into bundle and asset. LoadAsset(bundle, asset) lower-cases the bundle name and goes
 * through LoadBundle, which reuses a cached bundle or opens the file. PreprocessData sets the
 * root; until it is called, bundles come from the streaming assets folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace renrivel
{
    public class NBAssetBundleManager : ScriptableSingleton<NBAssetBundleManager>
    {
        private readonly Dictionary<string, AssetBundleResource> bundles = new Dictionary<string, AssetBundleResource>();
        private string root;

        public void PreprocessData(string path)
        {
            root = string.IsNullOrEmpty(path) ? Application.streamingAssetsPath : path;
        }

        public T LoadAsset<T>(string path) where T : Object
        {
            int slash = path.LastIndexOf('/');
            // For "ui/Main" this loads asset "Main" from bundle "ui"; a path with no slash gives
            // null without opening any bundle.
            return slash < 0 ? null : LoadAsset<T>(path.Substring(0, slash), path.Substring(slash + 1));
        }

        public T LoadAsset<T>(string bundle, string asset) where T : Object
        {
            AssetBundleResource resource = LoadBundle(bundle.ToLower());
            return resource != null ? resource.m_AssetBundle.LoadAsset<T>(asset) : null;
        }

        public AssetBundleResource GetLoadedAssetBundle(string name)
        {
            AssetBundleResource resource;
            return bundles.TryGetValue(name.ToLower(), out resource) ? resource : null;
        }

        private AssetBundleResource LoadBundle(string name)
        {
            AssetBundleResource resource;
            // A cached entry whose bundle now compares equal to null is reopened from disk and
            // overwrites that entry.
            if (bundles.TryGetValue(name, out resource) && resource.m_AssetBundle != null)
            {
                return resource;
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(root ?? Application.streamingAssetsPath, name));
            if (bundle == null)
            {
                return null;
            }
            resource = new AssetBundleResource { m_AssetBundle = bundle };
            bundles[name] = resource;
            return resource;
        }
    }
}
