using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.UI;

public class Link : MonoBehaviour
{
    public BundleLoad bundleLoad;
    public Text GameNameTx;
    public string gameURL;
    public static string serverAddress = "http://203.0.113.10/";

    void Start()
    {
        StartCoroutine(GameData());

        bundleLoad.savedGameName = PlayerPrefs.GetString("gamename");
        bundleLoad.StartLoadAssetBundleCoroutine();
    }

    public void ClickButton()
    {
        GotoLink();
    }

    /// <summary>
    /// Fetches the promoted game's name and store path. On a request error or a reply that is not
    /// JSON, a fixed name and store page are used instead.
    /// </summary>
    IEnumerator GameData()
    {
        string url = serverAddress + "Warrior.php";

        WWW www = new WWW(url);
        yield return www;

        JSONObject json = www.error == null ? JSONObject.Parse(www.text) : null;
        if (json != null)
        {
            string gamename = json.GetString("GameName");
            GameNameTx.text = gamename;
            gameURL = "market://" + json.GetString("GameLink");
        }
        else
        {
            print(www.error);
            gameURL = "market://details?id=com.Minono.Castle";
            GameNameTx.text = "공성전 : 우당탕탕 용병단";
        }
    }

    public void GotoLink()
    {
        Application.OpenURL(gameURL);
    }
}
