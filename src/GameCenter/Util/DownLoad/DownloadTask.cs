/*
 * Describes one download: Path and Url are fixed at construction, while both callbacks are public
 * fields that may stay null and can be replaced later.
 */
using System;

namespace GameCenter.Util.DownLoad
{
    public class DownloadTask
    {
        public string Path { get; private set; }
        public string Url { get; private set; }
        public Action<DownloadTask> onDownloadComplete;
        public Action<DownloadTask> onDownloadFailed;

        public DownloadTask(string path, string url, Action<DownloadTask> onDownloadComplete = null, Action<DownloadTask> onDownloadFailed = null)
        {
            Path = path;
            Url = url;
            this.onDownloadComplete = onDownloadComplete;
            this.onDownloadFailed = onDownloadFailed;
        }
    }
}
