/*
 * Fills this object's Text from the LanguageMng entry at Id and switches to the Arial font for
 * Japanese and Chinese. The font size comes from that entry, or from the per-language f_setting
 * array when SetSize is on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Serializable, so Unity shows the per-language entries in the inspector.
/// </summary>
[Serializable]
public class FontSetting
{
    public string name;
    public int fontsize;
}

public class Change_Text : MonoBehaviour {

    public int Id;
    public bool SetSize;
    public FontSetting[] f_setting;

    public void Change()
    {
        // Ids 396 to 399 are left unchanged.
        if (Id >= 396 && Id < 400)
        {

        }
        else
        {
            GetComponent<Text>().text = Singleton<LanguageMng>.GetInstance.SetLanguageList[Id].Content;    // langugeList[id]=[id]의 content
            if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
            {
                GetComponent<Text>().font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            }
            if (!SetSize) {
                GetComponent<Text>().fontSize = Singleton<LanguageMng>.GetInstance.SetLanguageList[Id].fontsize;
            } else {
                GetComponent<Text>().fontSize = GetFontSize();
            }
        }
    }

    /// <summary>
    /// f_setting is indexed in language order: 0 Korean, 1 English, 2 Japanese, and 3 and 4 the two
    /// Chinese options, so it needs five entries. A language outside the switch returns 0.
    /// </summary>
    private int GetFontSize() {
        int count = 0;
        switch (Singleton<LanguageMng>.GetInstance.e_country)
        {
            case E_Country.한국어:
                count = f_setting[0].fontsize;
                break;
            case E_Country.영어:
                count = f_setting[1].fontsize;
                break;
            case E_Country.일본어:
                count = f_setting[2].fontsize;
                break;
            case E_Country.중국어:
                count = f_setting[3].fontsize;
                break;
            case E_Country.중국어2:
                count = f_setting[4].fontsize;
                break;
        }
        return count;
    }
}
