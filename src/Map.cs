/*
 * Drives the region-selection map. It fills the country and region slots for the selected
 * continent from the shared country and region arrays, and locks a continent whose previous
 * regions are not all independent. It also feeds the chosen region's defence and economy to War
 * and to the info panels. Continents below 6 show eight countries with flags, continent 6 shows
 * four, and continents 7 and above go through SpaceSetting, which reuses fixed country entries and
 * hides flags. From continent 7 on, region indices shift back by 8, because continent 6 fills only
 * eight regions.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour {
	public ChangeResource changeResource;
	public Calculator cal;
	public Main main;
	public War war;
	public Story story;

	public Text selectCountryNameText;
	public Text selectCityPowText;
	public Text resultCityNameText;
	public Text economyText;

	public Image selectCityLand;
	public Image selectCityFlag;
	public Image resultCityLand;
	public Image resultCityFlag;
	public Image duringCityLand;
	public Image duringCityFlag;
	public Image lockImage;

	public GameObject regionInformation;

	/// <summary>
	/// Index matches regionNameText; a region's button is disabled once that region is independent.
	/// </summary>
	public Button[] warButton = new Button[16];

	public Image[] land = new Image[8];
	public Image[] flag = new Image[8];
	public Image[] selectCityMapFrame = new Image[8];
	/// <summary>
	/// Indexed by continent*8+slot below continent 7, and from entry 52 on by SpaceSetting;
	/// SetCoutnry_Region_Name renames entries 0 to 51.
	/// </summary>
	public Country[] country;

	public Text[] countryNameText = new Text[8];
	public Text[] regionNameText = new Text[16];

	public double[] enemyDefensivePow = new double[16];	// 작전 지구 방어력 

	public Region[] region;

	/// <summary>
	/// Chosen by how many of a country's two regions are independent: 0, 1 or 2.
	/// </summary>
	public Sprite[] mapFrame = new Sprite[3];

	public int	continent;				// 현재 대륙
	public int	regionNumber;

	/// <summary>
	/// Diamond price to end the war at once: one per full 300 seconds left, plus one.
	/// </summary>
	private int cost;
	public Text costText;

	public double[] infraCost = new double[216];
	/// <summary>
	/// Four flags per region, 216 * 4 = 864, which Main.AutoGoldCalculator_Base reads.
	/// </summary>
	public bool[] infrastructure = new bool[864];

	public void SetCoutnry_Region_Name() {
		// Language entries 225 to 276 become country names 0 to 51, and entries 277 to 380 become
		// region names 0 to 103.
		for (int i=225; i<=276; ++i) {
			country[i-225].countryName = LanguageMng.GetInstance.SetLanguageList[i].Content;

			
		}

		for (int i=277; i<=380; ++i) {
			
			region[i-277].regionName = LanguageMng.GetInstance.SetLanguageList[i].Content;
		}

		
		if(LanguageMng.GetInstance.e_country == E_Country.일본어 || LanguageMng.GetInstance.e_country == E_Country.중국어 || LanguageMng.GetInstance.e_country == E_Country.중국어2) {
			for (int i=0; i<countryNameText.Length; ++i) {
				countryNameText[i].font = LanguageMng.GetInstance.GetArialFont();
			}

			for (int i=0; i<regionNameText.Length; ++i) {
				regionNameText[i].font = LanguageMng.GetInstance.GetArialFont();
			}
		}
		
		// Redraws so that the new names appear on the current continent.
		SelectContinent();
	}

	/// <summary>
	/// Continent 0 is never locked, and every other continent goes through ContinentLock first.
	/// </summary>
	public void SelectContinent() {
		if (continent != 0)	// 1 부터
			ContinentLock();
		else
			lockImage.gameObject.SetActive(false);

		// 1) 대륙
		if (continent < 6) {
			for (int j=4; j<8; ++j)
				selectCityMapFrame[j].gameObject.SetActive(true);

			ContinentSetting(8);
		}
		// 2) 우주
		else if (continent == 6) {
			for (int j=4; j<8; ++j)
				selectCityMapFrame[j].gameObject.SetActive(false);

			ContinentSetting(4);
		}
		// 3) 천체
		else {
			for (int j=4; j<8; ++j)
				selectCityMapFrame[j].gameObject.SetActive(true);

			SpaceSetting();
		}

		// The instant-finish price is refreshed only while war.warOver is 1.
		if (war.warOver == 1)
			CalculateCost();

		// Turns on this continent's toggle and, for any continent but 0, turns toggle 0 off.
		changeResource.mapContinentToggle[continent].isOn = true;

		if (continent != 0)
			changeResource.mapContinentToggle[0].isOn = false;
	}

	/// <summary>
	/// Slots 0 to 7 take land and name from fixed country entries. Continent 7 uses 52 for slots 0
	/// to 3 and 53 for slots 4 to 7, and continent 8 uses 54 then 55. Continent 11 uses 58 for
	/// slots 0 to 6 and 59 for slot 7, and continents 9, 10, 12 and 13 each use one entry for all
	/// slots. Flags are hidden.
	/// </summary>
	private void SpaceSetting() {

		int regionNum = 0;
		int cntryNum = 0;


		if (continent == 7) {

		cntryNum = 52;

			for (int i=0; i<8; ++i) {	// 처음 8개는 onOff
				regionNum = continent*8+i;

				LandFlagName(i, cntryNum, regionNum);

				flag[i].gameObject.SetActive(false);

				if (i == 3)
					cntryNum = 53;
			}

		} else if (continent == 8) {
		cntryNum = 54;

			for (int i=0; i<8; ++i) {	// 처음 8개는 onOff
				regionNum = continent*8+i;

				LandFlagName(i, cntryNum, regionNum);

				flag[i].gameObject.SetActive(false);

				if (i == 3)
					cntryNum = 55;
			}
		} else if (continent == 11) {

		cntryNum = 58;

			for (int i=0; i<8; ++i) {	// 처음 8개는 onOff
				regionNum = continent*8+i;

				LandFlagName(i, cntryNum, regionNum);

				flag[i].gameObject.SetActive(false);

				if (i == 6)
					cntryNum = 59;
			}

		}  else {

		switch(continent) {
			case 9:
				cntryNum = 56;
				break;

			case 10:
				cntryNum = 57;
				break;

			case 12:
				cntryNum = 60;
				break;

			case 13:
				cntryNum = 61;
				break;
		}

			for (int i=0; i<8; ++i) {   // 처음 8개는 onOff
				regionNum = continent*8+i;

				LandFlagName(i, cntryNum, regionNum);

				flag[i].gameObject.SetActive(false);
			}
		}

		// All sixteen region slots come from region[continent*16+i-8]; continent 7, for example,
		// covers regions 104 to 119.
		for (int i=0; i<16; ++i) {
			regionNum = continent*16+i-8;
			regionNameText[i].text = (i+1).ToString() + "." + region[regionNum].regionName;	// 지역 이름

			enemyDefensivePow[i] = region[regionNum].enemyDefensivePow;	// 방어력

			if (region[regionNum].independence)	// 독립 했으면
				warButton[i].interactable = false;
			else						// 독립 못 했으면
				warButton[i].interactable = true;
		}
	}

	/// <summary>
	/// Fills n country slots from country[continent*8+i] with flags shown, and 2n region slots from
	/// region[continent*16+i]. Continent 2 with n = 8, for example, uses countries 16 to 23 and
	/// regions 32 to 47.
	/// </summary>
	private void ContinentSetting(int n) {
		int regionNum = 0;

		for (int i=0; i<n; ++i) {
			regionNum = continent*8+i;

			LandFlagName(i, regionNum, regionNum);

			flag[i].gameObject.SetActive(true);
		}

		for (int i=0; i<(n*2); ++i) {
			if (continent < 7)
				regionNum = continent*16+i;

			regionNameText[i].text = (i+1).ToString() + "." + region[regionNum].regionName;	// 지역 이름

			enemyDefensivePow[i] = region[regionNum].enemyDefensivePow;	// 방어력

			if (region[regionNum].independence)	// 독립 했으면
				warButton[i].interactable = false;
			else						// 독립 못 했으면
				warButton[i].interactable = true;
		}
	}

	/// <summary>
	/// Sets slot i's land, flag and name from country[cntryNum], then picks the frame from how many
	/// of the slot's two regions are independent. The pair starts at continent*16+2i, shifted back
	/// 8 from continent 7 on; continent 1, slot 3 checks regions 22 and 23.
	/// </summary>
	private void LandFlagName(int i, int cntryNum, int regionNum) {
	

		int checkIndpd = 0;

		land[i].sprite = country[cntryNum].land;
		flag[i].sprite = country[cntryNum].flag;
		countryNameText[i].text = country[cntryNum].countryName;

		int num;
		if (continent < 7)
			num = continent*16 + 2 * i;
		else
			num = continent*16 + 2 * i - 8;

		for (int j = 0; j < 2; ++j) {
 			if (region[num+j].independence)	// 독립 했으면
				++checkIndpd;
		}

		selectCityMapFrame[i].sprite = mapFrame[checkIndpd];
	}

	/// <summary>
	/// Updates main.leftTime first so that the price uses the current remaining time; 650 seconds
	/// left gives 650/300 + 1 = 3.
	/// </summary>
	public void CalculateCost() {
		main.LeftTime();
		cost = main.leftTime / 300 + 1;
		costText.text = cost.ToString();
	}

	/// <summary>
	/// Locks when any region of the previous continent is not independent. For continent 7, only
	/// the eight regions 96 to 103 are checked; above 7, the previous sixteen start at
	/// (continent-1)*16-8. Once unlocked, continents above 6 call story.CallSeason2Story.
	/// </summary>
	public void ContinentLock() {
		bool checkLock = false;
		int	regionNum;

		if (continent != 7) {
			// The scan ends at the first region found that is not independent.
			for (int i = 0; i < 16 && !checkLock; ++i) {
				if (continent < 7)
					regionNum = (continent-1) * 16 + i;
				else
					regionNum = (continent-1) * 16 + i - 8;

				if (region[regionNum].independence == false) {
					checkLock = true;
				}
			}
		}
		else {
			for (int i = 0; i < 8 && !checkLock; ++i) {
				regionNum = (continent-1) * 16 + i;

				if (region[regionNum].independence == false) {
					checkLock = true;
				}
			}
		}

		if (checkLock == true) {
			lockImage.gameObject.SetActive(true);
		}
		else {
			lockImage.gameObject.SetActive(false);

			if (continent > 6) {
				Debug.Log(continent);
				story.CallSeason2Story(continent);
			}
		}
	}

	/// <summary>
	/// If main.warOver is set, the war ends through war.Survive; otherwise the battle opens with
	/// the seconds elapsed since main.startBattleTime, measured on the same reference clock as
	/// Main.Display.
	/// </summary>
	public void ClickWarScene() {
		TimeSpan now = UnbiasedTime.Instance.Now() - new DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind);	// 초 연산 이유 : 기기에 저장된 시간 오류로 인해

		if (main.warOver) {
			war.Survive();
		} else {
			war.Battle((int)now.TotalSeconds - (int)main.startBattleTime);
		}
	}

	/// <summary>
	/// Uses the same price formula as CalculateCost with the last stored leftTime, and does nothing
	/// when diamonds are short.
	/// </summary>
	public void ImmediatelyEndWar() {
		cost = main.leftTime / 300 + 1;

		if (main.diamond >= cost) {
			main.diamond -= cost;
			PlayerPrefs.SetInt("diamond", main.diamond);
			war.Survive();
		}
	}

	/// <summary>
	/// regionNumber is a slot index from 0 to 15, and its country slot is regionNumber/2 because
	/// each country holds two regions, so slot 5 maps to country slot 2. Economy comes from the
	/// global region index, shifted back 8 from continent 7 on, where flags are hidden.
	/// </summary>
	public void SetActiveRegionInfo() {
		regionInformation.gameObject.SetActive(true);
		selectCountryNameText.text = regionNameText[regionNumber].text;
		selectCityPowText.text = cal.ChangeNumber(enemyDefensivePow[regionNumber]);	// 방어력
		war.enemyDefensivePow = enemyDefensivePow[regionNumber];	// 방어력

		// 국가 정보
		selectCityLand.sprite = land[regionNumber / 2].sprite;

		if (continent < 7) {
			economyText.text = cal.ChangeNumber(region[continent*16+regionNumber].economy);

			selectCityFlag.sprite = flag[regionNumber / 2].sprite;
			resultCityFlag.sprite = flag[regionNumber / 2].sprite;
			duringCityFlag.sprite = flag[regionNumber / 2].sprite;

			selectCityFlag.gameObject.SetActive(true);
			resultCityFlag.gameObject.SetActive(true);
			duringCityFlag.gameObject.SetActive(true);

		} else {
			economyText.text = cal.ChangeNumber(region[continent*16+regionNumber-8].economy);
			selectCityFlag.gameObject.SetActive(false);
			resultCityFlag.gameObject.SetActive(false);
			duringCityFlag.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Uses the same slot-to-country mapping and hides the flag from continent 7 on.
	/// </summary>
	public void SetActiveDuringWarInfo() {
		duringCityLand.sprite = land[regionNumber / 2].sprite;

		if (continent < 7) {
			duringCityFlag.sprite = flag[regionNumber / 2].sprite;
			duringCityFlag.gameObject.SetActive(true);
		} else {
			duringCityFlag.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the selected region's name and land, and shows its flag only below continent 7.
	/// </summary>
	public void SetActiveResultInfo() {
		resultCityNameText.text = regionNameText[regionNumber].text;

		resultCityLand.sprite = land[regionNumber / 2].sprite;

		if (continent < 7) {
			resultCityFlag.sprite = flag[regionNumber / 2].sprite;
			resultCityFlag.gameObject.SetActive(true);
		} else
			resultCityFlag.gameObject.SetActive(false);
	}
}
