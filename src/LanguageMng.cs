/*
 * Picks a display language from the device's system language, loads the strings for every language
 * from the XML resource "Language", and applies the chosen one. Awake runs CheckLanguage, caches
 * the built-in Arial font, fills countrylist with one Read per language and then calls
 * ChangeLanguage. ChangeLanguage copies strings and font sizes by index into the registered Text
 * objects, then has Map, HeroStore and each Change_Text entry refresh their own text. Other
 * classes read e_country, SetLanguageList and the getters through the singleton, so they rely on
 * Awake having run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 지원 언어.
/// </summary>
public enum E_Country
{
    한국어,
    영어,
    일본어,
    중국어,
    중국어2
}

/// <summary>
/// One list per language, each holding that language's strings in file order; lookups index the
/// lists by position.
/// </summary>
[Serializable]
public class CountryList
{
    public List<Language> 한국어;
    public List<Language> 영어;
    public List<Language> 일본어;
    public List<Language> 중국어;
    public List<Language> 중국어2;
}


[Serializable]
public class Language
{
    /// <summary>
    /// Read from the ID attribute; lookups use the list position, not this value.
    /// </summary>
    public int Id;
    public string Content;
    /// <summary>
    /// Taken from the part after '@' in the XML text, or 0 when there is no '@'.
    /// </summary>
    public int fontsize;
}


[Serializable]
public class TextObj
{
    public string Explain;
    public Text textobj;
    /// <summary>
    /// When false, ChangeLanguage leaves this Text unchanged.
    /// </summary>
    public bool Change = true;
}


[Serializable]
public class TextList
{
    /// <summary>
    /// Matched to SetLanguageList by position, so entry i receives string i.
    /// </summary>
    public List<TextObj> TextObj_List;
}


public class LanguageMng : Singleton<LanguageMng>
{
    private Font font_arial;
    /// <summary>
    /// NonSerialized, so Unity does not keep it; only code sets it, starting with CheckLanguage.
    /// </summary>
    [NonSerialized]
    public E_Country e_country;

    public Map mapscript;
    public HeroStore herostore_script;

    public List<Change_Text> change_text_script;
    /// <summary>
    /// The active language's list, assigned by ChangeLanguage and read by index from Map.
    /// </summary>
    public List<Language> SetLanguageList;

    public CountryList countrylist;
    public TextList _textlist;

    void Awake()
    {
        CheckLanguage();
        // Cached before ChangeLanguage, which assigns it to text for 일본어, 중국어 and 중국어2.
        font_arial = (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf");
        SetLanguage();
        ChangeLanguage();
    }

    void CheckLanguage()
    {

        // Chinese and ChineseSimplified both map to 중국어, ChineseTraditional maps to 중국어2, and any
        // unlisted language falls back to 영어.
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                e_country = E_Country.한국어;
                break;
            case SystemLanguage.English:
                e_country = E_Country.영어;
                break;
            case SystemLanguage.Japanese:
                e_country = E_Country.일본어;
                break;
            case SystemLanguage.Chinese:
                e_country = E_Country.중국어;
                break;
            case SystemLanguage.ChineseSimplified:
                e_country = E_Country.중국어;
                break;
            case SystemLanguage.ChineseTraditional:
                e_country = E_Country.중국어2;
                break;
            default:
                e_country = E_Country.영어;
                break;
        }

    }


    /// <summary>
    /// Each call parses the same resource again and reads a different attribute per language.
    /// </summary>
    void SetLanguage()
    {
        countrylist.한국어 = Read("Language", "Korean");
        countrylist.영어 = Read("Language", "English");
        countrylist.일본어 = Read("Language", "Japanese");
        countrylist.중국어 = Read("Language", "Chinese");
        countrylist.중국어2 = Read("Language", "Chinese2");
    }

    public Font GetArialFont()
    {
        return font_arial;
    }

    /// <summary>
    /// Returns entry id of the active language's list; an id outside the list throws.
    /// </summary>
    public string GetText(int id)
    {
        string _txt = string.Empty;

        switch (e_country)
        {
            case E_Country.한국어:
                _txt = countrylist.한국어[id].Content;
                break;
            case E_Country.영어:
                _txt = countrylist.영어[id].Content;
                break;
            case E_Country.일본어:
                _txt = countrylist.일본어[id].Content;
                break;
            case E_Country.중국어:
                _txt = countrylist.중국어[id].Content;
                break;
            case E_Country.중국어2:
                _txt = countrylist.중국어2[id].Content;
                break;
        }

        return _txt;
    }

    public int GetFontSize(int id)
    {
        int fontsize = 0;

        switch (e_country)
        {
            case E_Country.한국어:
                fontsize = countrylist.한국어[id].fontsize;
                break;
            case E_Country.영어:
                fontsize = countrylist.영어[id].fontsize;
                break;
            case E_Country.일본어:
                fontsize = countrylist.일본어[id].fontsize;
                break;
            case E_Country.중국어:
                fontsize = countrylist.중국어[id].fontsize;
                break;
            case E_Country.중국어2:
                fontsize = countrylist.중국어2[id].fontsize;
                break;
        }
        return fontsize;
    }

    public void ChangeLanguage()
    {
        switch (e_country)
        {
            case E_Country.한국어:
                SetLanguageList = countrylist.한국어;
                break;
            case E_Country.영어:
                SetLanguageList = countrylist.영어;
                break;
            case E_Country.일본어:
                SetLanguageList = countrylist.일본어;
                break;
            case E_Country.중국어:
                SetLanguageList = countrylist.중국어;
                break;
            case E_Country.중국어2:
                SetLanguageList = countrylist.중국어2;
                break;
        }

        // Text entry i takes string i of the active language, so both lists must stay aligned and
        // SetLanguageList must be at least as long as TextObj_List.
        for (int i = 0; i < _textlist.TextObj_List.Count; i++)
        {
            if (_textlist.TextObj_List[i].Change == true)
            {
                _textlist.TextObj_List[i].textobj.text = SetLanguageList[i].Content;
                if (e_country == E_Country.일본어 || e_country == E_Country.중국어 || e_country == E_Country.중국어2)
                {
                    _textlist.TextObj_List[i].textobj.font = font_arial;
                }
                _textlist.TextObj_List[i].textobj.fontSize = SetLanguageList[i].fontsize;
            }
        }

        // Map and HeroStore rebuild their own names from SetLanguageList, which was assigned just
        // above.
        mapscript.GetComponent<Map>().SetCoutnry_Region_Name();
        herostore_script.GetComponent<HeroStore>().SetHero_Language();

        for (int i = 0; i < change_text_script.Count; i++)
        {
            change_text_script[i].Change();
        }
    }

    /// <summary>
    /// Loads the TextAsset at filepath and returns one Language per child of the root Language
    /// element, using the attribute named lng. A value such as "Start@40" splits into content
    /// "Start" and font size 40; text after a second '@' is dropped.
    /// </summary>
    public List<Language> Read(string filepath, string lng)
    {
        TextAsset xmlData = (TextAsset)Resources.Load(filepath, typeof(TextAsset));
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        // A null resolver keeps the parser from fetching external entities or DTDs.
        doc.XmlResolver = null;
        doc.LoadXml(xmlData.text);

        System.Xml.XmlElement listNode = doc["Language"];
        List<Language> datalist = new List<Language>();

        foreach (System.Xml.XmlElement node in listNode.ChildNodes)
        {
            Language text = new Language();
            // int.Parse throws when ID is missing or not a number, and the same holds for a size
            // after '@'.
            text.Id = int.Parse(node.GetAttribute("ID"));

            string _content = node.GetAttribute(lng);

            if (_content.Contains("@"))
            {
                string[] _txt = _content.Split('@');

                text.Content = _txt[0];
                text.fontsize = int.Parse(_txt[1]);
            }
            else
            {
                text.Content = _content;
                text.fontsize = 0;
            }

            datalist.Add(text);
        }

        return datalist;
    }
}
