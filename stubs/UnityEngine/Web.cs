// 대역(stand-in): WWW(실제 HTTP GET), 에셋 번들(렌더러 데이터는 풀지 않는다), Caching.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> download;

        public WWW(string url)
        {
            download = Fetch(url);
        }

        static async Task<string> Fetch(string url)
        {
            using (HttpResponseMessage res = await http.GetAsync(url))
            {
                if (!res.IsSuccessStatusCode) throw new HttpRequestException((int)res.StatusCode + " " + res.ReasonPhrase);
                return await res.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Ignores version and downloads anew on each call, whereas Unity reuses a cached bundle of
        /// that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public override bool keepWaiting { get { return !download.IsCompleted; } }

        // 실패한 내려받기는 error를 준다.
        public string error
        {
            get
            {
                if (!download.IsCompleted) return null;
                return download.IsCompletedSuccessfully ? null : download.Exception?.GetBaseException().Message ?? "canceled";
            }
        }

        public string text { get { return download.IsCompletedSuccessfully ? download.Result : ""; } }
        public AssetBundle assetBundle { get { return error == null && download.IsCompleted ? new AssetBundle() : null; } }
        /// <summary>
        /// Does nothing, whereas Unity's Dispose aborts a running download.
        /// </summary>
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            return new AssetBundleRequest { asset = new GameObject(name), isDone = true };
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset;
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
