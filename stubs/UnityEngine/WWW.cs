// Plain stand-in for Unity's WWW and AssetBundle: a real GET (http, https, file) with WebClient,
// made at once so that runs are the same every time whatever the network takes; then text, bytes
// and error (non-null when it failed). There is no cache, and asset bundles hold nothing.
using System;
using System.Net;
using System.Text;

namespace UnityEngine
{
    /// <summary>A download that can be yielded in a coroutine until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private bool done;
        private byte[] data;
        private string errorValue;

        public WWW(string url)
        {
            Download(url);
        }

        private void Download(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    data = client.DownloadData(url);
                }
            }
            catch (Exception e)
            {
                errorValue = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        /// <summary>There is no cache: this downloads like new WWW(url).</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public bool isDone
        {
            get { return done; }
        }

        public override bool keepWaiting
        {
            get { return !done; }
        }

        /// <summary>Null while running or when the download worked.</summary>
        public string error
        {
            get { return done ? errorValue : null; }
        }

        public byte[] bytes
        {
            get { return done && data != null ? data : new byte[0]; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>An empty bundle: LoadAsset gives a placeholder, LoadAllAssets nothing.</summary>
    public class AssetBundle : Object
    {
        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return new T[0];
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return (T)Resources.Placeholder("assetbundle/" + name.ToLowerInvariant(), typeof(T), name);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
