/*
 * Shows and sells the four infrastructure upgrades of one map region, chosen by the public region
 * field. UpdateItem reads the region's country, base cost and economy from map, sets each
 * upgrade's cost and effect, and disables the ones already owned. Each purchase method spends
 * gold, raises main.autoGold_Base, records ownership in map.infrastructure at index 4*region+slot
 * and saves it to PlayerPrefs. Each purchase then calls CheckInfra, which reports a fully built
 * region and refreshes the cheapest-cost check. UpdateItem has to run for the current region
 * before any purchase or CheckMinCost, because those use the arrays it fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class Infrastructure : MonoBehaviour
{
    public Image infraCountry;
    public Text infraCityText, infraCountryText;
    /// <summary>
    /// Per-second suffix for the effect text; it stays empty for languages that Start does not
    /// list.
    /// </summary>
    private string s_second = string.Empty;
    public NewIconHandle2 nih;
	public Calculator cal;
    public Map map;
	public Main main;
	public Build build;
    public Achieve achieve;
    public int region;
	public Text[] infraEffectText = new Text[4];
	public Text[] infraCostText = new Text[4];
	public double[] infraEffect = new double[4];
	public double[] infraCost = new double[4];
    public double minCost;
	
	public Button[] purchasedButton = new Button[4];
	
	/// <summary>
	/// Sets the suffix and, for three of the languages, a different font on the four effect texts,
	/// then fills the panel.
	/// </summary>
	void Start ()
    {
        switch (Singleton<LanguageMng>.GetInstance.e_country)
        {
            case E_Country.한국어:
                s_second = "초";
                break;
            case E_Country.영어:
                s_second = "S";
                break;
            case E_Country.일본어:
                s_second = "秒";
                for (int i = 0; i < 4; i++)
                {
                    infraEffectText[i].font = Singleton<LanguageMng>.GetInstance.GetArialFont();
                }
                break;
            case E_Country.중국어:
                s_second = "秒";
                for (int i = 0; i < 4; i++)
                {
                    infraEffectText[i].font = Singleton<LanguageMng>.GetInstance.GetArialFont();
                }
                break;
            case E_Country.중국어2:
                s_second = "秒";
                for (int i = 0; i < 4; i++)
                {
                    infraEffectText[i].font = Singleton<LanguageMng>.GetInstance.GetArialFont();
                }
                break;
            default:
                break;
        }
        UpdateItem();
    }
	
	public void UpdateItem()
    {
        // Below region 104 two regions share one country and show its flag; for example, region 37
        // maps to country 18. Higher regions map to countries 52 to 61 by range and show the land
        // sprite instead. Region 216 or above leaves the previous image and name.
        if (region < 104)
        {
            infraCountry.sprite = map.country[(int)(region * 0.5f)].flag;
            infraCountryText.text = map.country[(int)(region * 0.5f)].countryName;
        }
        else if (region < 112)
        {
            infraCountry.sprite = map.country[52].land;
            infraCountryText.text = map.country[52].countryName;
        }
        else if (region < 120)
        {
            infraCountry.sprite = map.country[53].land;
            infraCountryText.text = map.country[53].countryName;
        }
        else if (region < 128)
        {
            infraCountry.sprite = map.country[54].land;
            infraCountryText.text = map.country[54].countryName;
        }
        else if (region < 136)
        {
            infraCountry.sprite = map.country[55].land;
            infraCountryText.text = map.country[55].countryName;
        }
        else if (region < 152)
        {
            infraCountry.sprite = map.country[56].land;
            infraCountryText.text = map.country[56].countryName;
        }
        else if (region < 168)
        {
            infraCountry.sprite = map.country[57].land;
            infraCountryText.text = map.country[57].countryName;
        }
        else if (region < 182)
        {
            infraCountry.sprite = map.country[58].land;
            infraCountryText.text = map.country[58].countryName;
        }
        else if (region < 184)
        {
            infraCountry.sprite = map.country[59].land;
            infraCountryText.text = map.country[59].countryName;
        }
        else if (region < 200)
        {
            infraCountry.sprite = map.country[60].land;
            infraCountryText.text = map.country[60].countryName;
        }
        else if (region < 216)
        {
            infraCountry.sprite = map.country[61].land;
            infraCountryText.text = map.country[61].countryName;
        }
        infraCityText.text = map.region[region].regionName;
        
        // Each upgrade costs a multiple of the region's base cost and yields a multiple of a tenth
        // of its economy. For example, economy 200 gives effects of 20, 40, 60 and 80.
        for (int i = 0; i < 4; i++)
        {
            if (map.infrastructure[(4 * region) + i] == false)
            {
                infraCost[i] = map.infraCost[region] * (i + 1);
                infraEffect[i] = map.region[region].economy * 0.1 * (i + 1);
                infraEffectText[i].text = "+ " + cal.ChangeNumber(infraEffect[i]) + "/" + s_second;
                infraCostText[i].text = cal.ChangeNumber(infraCost[i]);
                purchasedButton[i].interactable = true;
            }
            else
            {
                infraEffectText[i].text = "MAX";
                infraCostText[i].text = "MAX";
                purchasedButton[i].interactable = false;
            }
        }
    }

    // 사기가능한 제일 싼 인프라 가격 측정
    public void CheckMinCost()
    {
        minCost = 0;
        for (int i = 0; i < 4; i++)
        {
            if (map.infrastructure[(4 * region) + i] == false)
            {
                if (minCost == 0 || minCost > infraCost[i])
                {
                    minCost = infraCost[i];
                }
            }
        }
    }
	
	// 한 국가의 인프라 구매 완료 여부 확인 
	public void CheckInfra()
    {
		if (map.infrastructure[4 * region] == true && map.infrastructure[(4 * region) + 1] == true && map.infrastructure[(4 * region) + 2] == true && map.infrastructure[(4 * region) + 3] == true)
        {
			build.AddInfrastructure();
		}
        nih.CheckMinCost();
	}

    // 구매 가능한 인프라를 순서대로 모두 구매
    public void PurchasedAllInOne()
    {
        if (purchasedButton[0].interactable)
        {
            PurchasedInfra_0();
        }

        if (purchasedButton[1].interactable)
        {
            PurchasedInfra_1();
        }

        if (purchasedButton[2].interactable)
        {
            PurchasedInfra_2();
        }

        if (purchasedButton[3].interactable)
        {
            PurchasedInfra_3();
        }
    }
	
	// 해당 구역 인프라 종류 1 구매 --> 철도
	public void PurchasedInfra_0()
    {
		// With too little gold nothing changes, and the button stays enabled.
		if (main.gold >= infraCost[0])
        {
			main.gold -= infraCost[0];
            main.goldDisplay.text = cal.ChangeNumber(main.gold);
            // Integer division groups regions sixteen at a time; for example, region 37 falls in
            // group 2. When achieve.continentCount exceeds the group index, the effect is added
            // five times over.
            if(achieve.continentCount > region / 16)
            {
                main.autoGold_Base += infraEffect[0] * 5;
            }
            else
            {
                main.autoGold_Base += infraEffect[0];
            }
            // Recalculates auto gold after the base rises, then marks the upgrade owned on screen
            // and in map. The flag is saved as 1 under the same index map.infrastructure uses.
            main.AutoGoldCalculator_SystemHero();
            achieve.UpdateEconomy();
            infraEffectText[0].text = "MAX";
            infraCostText[0].text = "MAX";
            purchasedButton[0].interactable = false;
            map.infrastructure[4 * region] = true;
            PlayerPrefs.SetInt("infrastructure" + (4 * region), 1);
            CheckInfra();
		}
	}
	
	// 해당 구역 인프라 종류 2 구매 --> 항만
	public void PurchasedInfra_1()
    {
		if (main.gold >= infraCost[1])
        {
			main.gold -= infraCost[1];
            main.goldDisplay.text = cal.ChangeNumber(main.gold);
            // Same bonus rule as PurchasedInfra_0, applied to the second upgrade.
            if (achieve.continentCount > region / 16)
            {
                main.autoGold_Base += infraEffect[1] * 5;
            }
            else
            {
                main.autoGold_Base += infraEffect[1];
            }
            main.AutoGoldCalculator_SystemHero();
            achieve.UpdateEconomy();
            infraEffectText[1].text = "MAX";
            infraCostText[1].text = "MAX";
            purchasedButton[1].interactable = false;
            map.infrastructure[4 * region + 1] = true;
            PlayerPrefs.SetInt("infrastructure" + (4 * region + 1), 1);
            CheckInfra();
		}
	}
	
	// 해당 구역 인프라 종류 3 구매 --> 공항
	public void PurchasedInfra_2()
    {
		if (main.gold >= infraCost[2])
        {
			main.gold -= infraCost[2];
            main.goldDisplay.text = cal.ChangeNumber(main.gold);
            // Same bonus rule as PurchasedInfra_0, applied to the third upgrade.
            if (achieve.continentCount > region / 16)
            {
                main.autoGold_Base += infraEffect[2] * 5;
            }
            else
            {
                main.autoGold_Base += infraEffect[2];
            }
            main.AutoGoldCalculator_SystemHero();
            achieve.UpdateEconomy();
            infraEffectText[2].text = "MAX";
            infraCostText[2].text = "MAX";
            purchasedButton[2].interactable = false;
            map.infrastructure[4*region+2] = true;
            PlayerPrefs.SetInt("infrastructure" + (4 * region + 2), 1);
            CheckInfra();
		}
	}
	
	// 해당 구역 인프라 종류 4 구매 --> 항공우주
	public void PurchasedInfra_3()
    {
		if (main.gold >= infraCost[3])
        {
            main.gold -= infraCost[3];
            main.goldDisplay.text = cal.ChangeNumber(main.gold);
            // Same bonus rule as PurchasedInfra_0, applied to the fourth upgrade.
            if (achieve.continentCount > region / 16)
            {
                main.autoGold_Base += infraEffect[3] * 5;
            }
            else
            {
                main.autoGold_Base += infraEffect[3];
            }
            main.AutoGoldCalculator_SystemHero();
            achieve.UpdateEconomy();
            infraEffectText[3].text = "MAX";
            infraCostText[3].text = "MAX";
            purchasedButton[3].interactable = false;
            map.infrastructure[4*region+3] = true;
            PlayerPrefs.SetInt("infrastructure" + (4 * region + 3), 1);
            // The fourth purchase can complete the region, and CheckInfra is what reports that to
            // build.
            CheckInfra();
		}
	}
}
