// Stand-in for the Unity engine: WWW and UnityWebRequest over file://, loopback http and hosts mapped by UNITY_WEB_MAP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class WebFetch
    {
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private readonly Task task;
        internal byte[] data = new byte[0];
        internal string error;
        internal long responseCode;
        internal bool networkError;
        internal readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Only file URLs, loopback hosts and hosts mapped in UNITY_WEB_MAP are reached. Any other
        /// host fails as a network error, unlike Unity, which fetches any reachable host.
        /// </summary>
        internal WebFetch(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Fail("Cannot resolve destination host");
                return;
            }
            if (uri.IsFile)
            {
                ReadFile(uri.LocalPath);
                return;
            }
            if (uri.IsLoopback)
            {
                task = Task.Run(() => Fetch(uri));
                return;
            }
            string target = MappedTarget(uri.Host);
            if (target == null)
            {
                Fail("Cannot resolve destination host");
            }
            else if (target.StartsWith("http://") || target.StartsWith("https://"))
            {
                var mapped = new Uri(target.TrimEnd('/') + uri.PathAndQuery);
                task = Task.Run(() => Fetch(mapped));
            }
            else
            {
                ReadFile(Path.Combine(target, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
            }
        }

        internal bool isDone
        {
            get { return task == null || task.IsCompleted; }
        }

        private static string MappedTarget(string host)
        {
            var map = Environment.GetEnvironmentVariable("UNITY_WEB_MAP");
            if (string.IsNullOrEmpty(map))
            {
                return null;
            }
            foreach (var entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), host, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Substring(eq + 1).Trim();
                }
            }
            return null;
        }

        private void Fail(string message)
        {
            networkError = true;
            error = message;
        }

        private void ReadFile(string path)
        {
            headers["Date"] = DateTime.UtcNow.ToString("r");
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
                responseCode = 200;
            }
            else
            {
                responseCode = 404;
                error = "404 Not Found";
            }
        }

        private async Task Fetch(Uri uri)
        {
            try
            {
                using (var response = await Client.GetAsync(uri))
                {
                    responseCode = (int)response.StatusCode;
                    foreach (var h in response.Headers)
                    {
                        headers[h.Key] = string.Join(", ", h.Value);
                    }
                    foreach (var h in response.Content.Headers)
                    {
                        headers[h.Key] = string.Join(", ", h.Value);
                    }
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = responseCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception)
            {
                Fail("Cannot connect to destination host");
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly WebFetch fetch;
        private AssetBundle bundle;
        private bool bundleLoaded;

        public WWW(string url)
        {
            fetch = new WebFetch(url);
        }

        /// <summary>
        /// Ignores version and caches nothing: every call downloads again, unlike Unity, which
        /// reuses a cached bundle of the same version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public bool isDone
        {
            get { return fetch.isDone; }
        }

        public string error
        {
            get { return isDone ? fetch.error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? fetch.data : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public Texture2D texture
        {
            get
            {
                var result = new Texture2D(2, 2);
                result.LoadImage(bytes);
                return result;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(bytes);
        }

        public void Dispose()
        {
            fetch.data = new byte[0];
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleLoaded && isDone)
                {
                    bundleLoaded = true;
                    bundle = fetch.error == null ? AssetBundle.LoadFromMemory(fetch.data) : null;
                }
                return bundle;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private WebFetch fetch;

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            fetch = new WebFetch(url);
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone
        {
            get { return fetch != null && fetch.isDone; }
        }

        public bool isNetworkError
        {
            get { return isDone && fetch.networkError; }
        }

        public string GetResponseHeader(string name)
        {
            string value;
            return isDone && fetch.headers.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>
        /// Only drops the fetch, and a request already running is left to finish. Unity aborts the
        /// request instead.
        /// </summary>
        public void Dispose()
        {
            fetch = null;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        internal override bool Poll()
        {
            return request.isDone;
        }
    }
}
