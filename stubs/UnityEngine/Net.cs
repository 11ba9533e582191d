// Stand-in for the Unity engine (UnityEngine): WWW (real http, https and file fetches on a background task) and AssetBundle (its assets are blank placeholders).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Internal;

namespace UnityEngine
{
    /// <summary>
    /// Starts a real fetch on a background task as soon as it is constructed: http and https go
    /// through one shared HttpClient, and file and jar:file URLs are read from disk. A volatile
    /// done flag gates every result property.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal static int pending;
        readonly string url;
        volatile bool done;
        byte[] data;
        string err;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url ?? "";
            Interlocked.Increment(ref pending);
            Task.Run(Fetch);
        }

        async Task Fetch()
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    using HttpResponseMessage r = await http.GetAsync(url);
                    byte[] body = await r.Content.ReadAsByteArrayAsync();
                    if (r.IsSuccessStatusCode) data = body; else err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                else
                {
                    string path = LocalPath(url);
                    if (path == null) err = "unsupported URL";
                    else if (!File.Exists(path)) err = "Couldn't open file " + path;
                    else data = await File.ReadAllBytesAsync(path);
                }
            }
            catch (Exception e) { err = e.InnerException?.Message ?? e.Message; }
            finally { done = true; Interlocked.Decrement(ref pending); }
        }

        /// <summary>file:// URLs name a local file; jar:file://X!/assets/Y (Android streaming assets) names Y in Engine.StreamingAssetsPath.</summary>
        static string LocalPath(string url)
        {
            if (url.StartsWith("jar:file:", StringComparison.OrdinalIgnoreCase))
            {
                int i = url.IndexOf("!/assets/", StringComparison.Ordinal);
                return i < 0 ? null : Path.Combine(Engine.StreamingAssetsPath, url.Substring(i + 9));
            }
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string p = Uri.UnescapeDataString(url.Substring(5));
                return Path.DirectorySeparatorChar == '/' ? "/" + p.TrimStart('/') : p.TrimStart('/');
            }
            return null;
        }

        public bool isDone => done;
        /// <summary>
        /// Jumps from 0 straight to 1 when the fetch ends, unlike Unity, which reports partial
        /// download progress.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => done ? err : null;
        public byte[] bytes => done ? data ?? Array.Empty<byte>() : null;
        public string text
        {
            get
            {
                if (!done || data == null) return done ? "" : null;
                string s = Encoding.UTF8.GetString(data);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }
        public AssetBundle assetBundle => done && data != null ? bundle ??= new AssetBundle(Path.GetFileNameWithoutExtension(url), url.Split('?')[0]) : null;
    }

    /// <summary>A bundle whose assets are blank placeholders named after the asset asked for, each bundle's its own (their path is the bundle's URL and the name).</summary>
    public class AssetBundle : Object
    {
        readonly string source;
        internal AssetBundle(string name, string source) { this.name = name; this.source = source; }
        public Object Load(string name) => Placeholders.Asset(source + "/" + name, null);
        public Object Load(string name, Type type) => Placeholders.Asset(source + "/" + name, type);
        /// <summary>
        /// Does nothing here, unlike Unity, which releases the bundle and, when asked, the objects
        /// loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
