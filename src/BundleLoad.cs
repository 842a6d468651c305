/*
 * Downloads an asset bundle from the server address, or reuses the cached copy for the same
 * version. It then instantiates the bundle's AppIcon1 prefab as a child of this object at unit
 * scale. StartLoadAssetBundleCoroutine is the entry point.
 */
using System.Collections;
using UnityEngine;

public class BundleLoad : MonoBehaviour {
    private string bundleURL = Link.serverAddress + "appicon";
    private int version;

    public string savedGameName;

    public void StartLoadAssetBundleCoroutine() {
        StartCoroutine(LoadAssetBundle());
    }

    IEnumerator LoadAssetBundle() {
        while(!Caching.ready) {
            yield return null;
        }

        WWW www = WWW.LoadFromCacheOrDownload(bundleURL, version);

        Debug.Log("version"+version);
        yield return www;

        AssetBundle bundle = www.assetBundle;
        // A failed download yields no bundle, so the request is disposed and nothing is created.
        if (bundle == null) {
            www.Dispose();
            yield break;
        }

        AssetBundleRequest request = bundle.LoadAssetAsync("AppIcon1" ,typeof(GameObject));
        yield return request;

        GameObject obj = request.asset as GameObject;

        GameObject temp = (GameObject)Instantiate(obj);
        temp.transform.SetParent(this.transform);
        temp.transform.localScale = new Vector3(1, 1, 1);
        temp.transform.localPosition = new Vector3(1,1,0);


        bundle.Unload(false);
        www.Dispose();
    }
}
