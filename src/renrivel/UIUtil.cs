/*
 * UI helpers: instantiating a prefab from the "ui" bundle, setting a layer over a whole hierarchy,
 * and formatting seconds as a clock string.
 */
using UnityEngine;

namespace renrivel
{
    public static class UIUtil
    {
        public static GameObject LoadUI(string name, Vector3 pos, Transform parent = null)
        {
            // If the prefab is missing, LoadAsset gives null and the Instantiate call below
            // throws.
            GameObject prefab = NBAssetBundleManager.GetSingleton().LoadAsset<GameObject>("ui", name);
            GameObject go = parent != null ? Object.Instantiate(prefab, parent, false) : Object.Instantiate(prefab);
            go.name = name;
            go.transform.localPosition = pos;
            return go;
        }

        public static void SetLayer(this Transform transform, int layer)
        {
            transform.gameObject.layer = layer;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).SetLayer(layer);
            }
        }

        public static string GetTimeStr(int seconds)
        {
            int hours = seconds / 3600;
            int minutes = seconds / 60 % 60;
            int secs = seconds % 60;
            // 3725 gives "1:02:05" with unpadded hours; 125 gives "02:05" because the hour part is
            // dropped when it is zero.
            return hours > 0 ? string.Format("{0}:{1:00}:{2:00}", hours, minutes, secs) : string.Format("{0:00}:{1:00}", minutes, secs);
        }
    }
}
