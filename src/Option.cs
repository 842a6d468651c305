/*
 * Handles the options panel: sound toggling for both BGM sources, a one-time Facebook share
 * reward, and opening the community and review pages. volume and facebook are 0/1 flags saved to
 * PlayerPrefs under their own keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour {
	public Main main;

	public Image sound;
	public Sprite soundOn;
	public Sprite soundOff;

	public GameObject facebookButton;

	public int volume;	// 0이면 off, 1이면 on
	public int facebook;	// 0이면 공유x, 1이면 공유o

	public void SoundOnOff() {
		// Flips between 1 and 0, switching the icon and both BGM volumes; the resulting value is
		// then saved.
		if (volume == 1) {	// on이면
			sound.sprite = soundOff;	// 끄고
			main.BGM1.volume = 0;
			main.BGM2.volume = 0;
			volume = 0;
		} else if (volume == 0) {	// off면 
			sound.sprite = soundOn;	// 켠다
			main.BGM1.volume = 1;
			main.BGM2.volume = 1;
			volume = 1;
		}

		PlayerPrefs.SetInt("volume", volume);
	}

	// 게임 시작 시 소리 설정
	public void StartSettingSound() {
		// Applies the current flag at startup; other values change nothing.
		if (volume == 0) {	// Off
			main.BGM1.volume = 0;
			main.BGM2.volume = 0;
			sound.sprite = soundOff;

		} else if (volume == 1) {
			main.BGM1.volume = 1;
			main.BGM2.volume = 1;
			sound.sprite = soundOn;
		}
	}

	// 페이스북 공유 여부
	public void FaceBook() {	// 페이스북 화면 띄우기
		if (facebook == 0) {	// 페이스 북 보상을 받지 않았을 때
			// 페이스북 버튼 표시
			facebookButton.gameObject.SetActive(true);
		} else if (facebook == 1)
			facebookButton.gameObject.SetActive(false);
	}

	public void FaceBookLink() {
		// The three diamonds and the claimed flag are saved before the page opens, and FaceBook
		// then hides the button.
		main.diamond += 3;

		facebook = 1;
		PlayerPrefs.SetInt("facebook", facebook);
		PlayerPrefs.SetInt("diamond", main.diamond);
		FaceBook();
		Application.OpenURL("https://www.studio-page.example/");
	}

	/// <summary>
	/// Picks the community page from the language setting; both Chinese variants share one page,
	/// and any other language gets the global one.
	/// </summary>
	public void Community() {
		// ****************************** 언어 ********************************
		if (LanguageMng.GetInstance.e_country == E_Country.한국어)
			Application.OpenURL("http://community.studio-page.example/ko");
		else if (LanguageMng.GetInstance.e_country == E_Country.일본어)
			Application.OpenURL("https://www.studio-page.example/jp/");
		else if (LanguageMng.GetInstance.e_country == E_Country.중국어 || LanguageMng.GetInstance.e_country == E_Country.중국어2)
			Application.OpenURL("https://www.studio-page.example/ch");
		else
			Application.OpenURL("https://www.studio-page.example/global/");
	}

	public void Review() {
		Application.OpenURL("market://details?id=com.example.PresidentMaker");
	}
}
