/*
 * Checks that the UI culture passed to Start picks the E_Country value. That value then drives
 * number shortening in Calculator and the text, font size and font of Change_Text and the Map
 * labels.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : GameTest
{
    [Fact]
    public void NumbersShortenInTheDeviceLanguage()
    {
        Start("ko-KR");
        Calculator cal = Get<Calculator>();
        Assert.Equal(E_Country.한국어, Singleton<LanguageMng>.GetInstance.e_country);
        Assert.Equal("1.2만", cal.ChangeNumber(12345));
        // Numbers below the first step lose their fraction rather than round: 123.9 prints as 123.
        Assert.Equal("123", cal.ChangeNumber(123.9));

        Start("en-US");
        Assert.Equal(E_Country.영어, Singleton<LanguageMng>.GetInstance.e_country);
        Assert.Equal("12K", Get<Calculator>().ChangeNumber(12345));
        Assert.Equal("1.5M", Get<Calculator>().ChangeNumber(1500000));
        Assert.Equal("1A", Get<Calculator>().ChangeNumber(1e27));   // the ninth step has its own suffix
    }

    [Fact]
    public void TextTableFollowsTheDeviceLanguage()
    {
        Start("ja-JP");
        Text text = Get<Change_Text>().GetComponent<Text>();
        Assert.Equal(E_Country.일본어, Singleton<LanguageMng>.GetInstance.e_country);
        Assert.Equal("テキスト 20", text.text);
        Assert.Equal(30, text.fontSize);
        Assert.Equal("Arial", text.font.name);
        Assert.Equal("北アルドール", Get<Map>().countryNameText[0].text);

        Start("zh-TW");
        Assert.Equal(E_Country.중국어2, Singleton<LanguageMng>.GetInstance.e_country);
        Start("fr-FR");
        // A culture with no entry of its own falls back to E_Country.영어, and for it the
        // Change_Text font is left null.
        Assert.Equal(E_Country.영어, Singleton<LanguageMng>.GetInstance.e_country);
        Assert.Null(Get<Change_Text>().GetComponent<Text>().font);
    }
}
