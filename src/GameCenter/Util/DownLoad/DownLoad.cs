/*
 * Singleton that runs each added task in its own coroutine, so several downloads can be in flight
 * at once. On a request error it logs the error and calls onDownloadFailed; otherwise it writes
 * the bytes to task.Path, creating the folder first, and then calls onDownloadComplete.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace GameCenter.Util.DownLoad
{
    public class DownLoad : MonoBehaviourSingleton<DownLoad>
    {
        public static DownLoad Instance
        {
            get { return GetSingleton(); }
        }

        public void AddDownLoadTask(DownloadTask task)
        {
            StartCoroutine(Run(task));
        }

        private IEnumerator Run(DownloadTask task)
        {
            WWW www = new WWW(task.Url);
            // Yielding the WWW resumes the coroutine once the request has finished.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("DownLoad failed " + task.Url + ": " + www.error);
                if (task.onDownloadFailed != null)
                {
                    task.onDownloadFailed(task);
                }
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(task.Path));
            File.WriteAllBytes(task.Path, www.bytes);
            if (task.onDownloadComplete != null)
            {
                task.onDownloadComplete(task);
            }
        }
    }
}
