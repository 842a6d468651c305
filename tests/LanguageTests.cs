using UnityEngine;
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
        Assert.Equal("123", cal.ChangeNumber(123.9));

        Start("en-US");
        Assert.Equal(E_Country.영어, Singleton<LanguageMng>.GetInstance.e_country);
        Assert.Equal("12K", Get<Calculator>().ChangeNumber(12345));
        Assert.Equal("1.5M", Get<Calculator>().ChangeNumber(1500000));
    }
}
