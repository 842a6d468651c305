/*
 * Runs a hero shop with three offer slots, free rerolls that recharge over time, paid rerolls, and
 * buying levels with diamonds or medals. UpdateSellingHero binds the slot items and catches up on
 * recharges, and the RenewalCharge coroutine then grants one charge per 1800 seconds up to three.
 * Both reroll buttons draw a weighted hero code per slot through Renewal. OpenPurcahsePopUp reads
 * the public costType and heroCode, fills the detail popup and stores cost. PurchasedHero spends
 * that cost, raises the level, refreshes every hero through UpdateHeroInfo and equips the hero
 * through EquipHeroConfirm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class HeroStore : MonoBehaviour
{

    public Sprite diamond, medal;
    public Image popUpHeroImage, popUpHeroGrade;
    public Text popUpHeroLevelText, popUpHeroNameText, popUpHeroAbilityNameText, popUpHeroSkillNameText, popUpHeroSkillDescriptionText, diamondText, medalText, diaOrMedalText;
    public Text abilityText, renewalTimeText;
    /// <summary>
    /// Unit suffix appended to skill cool-time values in the popup; Start replaces it per language
    /// and keeps this initial value for unlisted languages.
    /// </summary>
    private string s_second = "초";
    /// <summary>
    /// Suffix after the free-reroll count in renewalTimeText; it stays empty until SetHero_Language
    /// runs.
    /// </summary>
    private string s_count = string.Empty;

    public GameObject purchasePopUp, popUp, equipHeroPopUp, warHeroPopUp;
    public Main main;
    public War war;
    public Random random;
    public Calculator cal;

    public Barracks[] bar = new Barracks[3];
    public FactoryAdd[] factoryAdd = new FactoryAdd[3];
    public Hero[] hero;
    public HeroCost[] heroCost;
    public HeroAbility[] heroAbility;
    public HeroSkillString[] heroSkillString;

    public Image diaOrMedal;
    public Sprite[] popUpHeroGradeSprite = new Sprite[4];

    /// <summary>
    /// costType selects the popup branch: 1 diamonds, 2 medals, 3 equip or war popup. heroCode
    /// indexes hero[], and itemNumber is the slot that PurchasedHero marks sold out. renewalCount
    /// holds the stored free rerolls, from 0 to 3.
    /// </summary>
    public int costType, heroCode, itemNumber, renewalCount;
    public double cost, attack, training, economy, healing;
    /// <summary>
    /// renewalStartTime is the start, in seconds on the same scale as main.timeNow, of the recharge
    /// window in progress. renewalCountTime is reused as elapsed time, then remaining time, then
    /// the leftover seconds after minutes are taken out.
    /// </summary>
    public double renewalStartTime, renewalCountTime;
    /// <summary>
    /// Hero codes drawn by Renewal, one per offer slot, which the reroll buttons then copy into the
    /// slot items.
    /// </summary>
    int[] choiceNumber = new int[3];
    int minute;
    public GameObject[] slot = new GameObject[3];
    /// <summary>
    /// Filled from slot[] by UpdateSellingHero, so the reroll and purchase methods need that call
    /// to have run first.
    /// </summary>
    HeroItem[] heroItem = new HeroItem[3];

    public EquipHero[] equipHero = new EquipHero[4];
    public HeroSkill[] heroSkill = new HeroSkill[4];

    /// <summary>
    /// In these three popup arrays, index 0 shows the hero's current level and index 1 shows the
    /// next level.
    /// </summary>
    public Text[] popUpHeroAbilityText = new Text[2];
    public Text[] popUpHeroBuffTimeText = new Text[2];
    public Text[] popUpHeroCoolTimeText = new Text[2];
    public Text[] heroLevelText = new Text[25];
    /// <summary>
    /// Per-hero overlay that is shown while the hero's level is 0 and hidden once the hero has a
    /// level.
    /// </summary>
    public Image[] heroEnable = new Image[25];

    void Start()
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
                break;
            case E_Country.중국어:
                s_second = "秒";
                break;
            case E_Country.중국어2:
                s_second = "秒";
                break;
            default:
                break;
        }
        // Pushes the economy bonus into main and the item effects before the first frame, then
        // writes the ability summary text.
        UpdateAbilityText();
    }
    /// <summary>
    /// Loads the localized hero names and skill texts, rebuilds the ability labels, swaps fonts for
    /// three of the languages and sets the count suffix used by the reroll timer text.
    /// </summary>
    public void SetHero_Language()
    {
        // Only heroes 0 to 16 get a localized name here; the list entries follow one another in
        // hero order.
        for (int i = 0; i < 17; i++)
        {
            hero[i].heroName = Singleton<LanguageMng>.GetInstance.SetLanguageList[i + 106].Content;
        }
        for (int i = 0; i < 6; i++)
        {
            // Skill names and descriptions sit in two runs of six entries each, indexed by the
            // skillCode that OpenPurcahsePopUp reads.
            heroSkillString[i].skillName = Singleton<LanguageMng>.GetInstance.SetLanguageList[i + 123].Content;
            heroSkillString[i].skillDescription = Singleton<LanguageMng>.GetInstance.SetLanguageList[i + 129].Content;
        }
        ChangeAbilityName();
        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            popUpHeroNameText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            popUpHeroSkillNameText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            popUpHeroSkillDescriptionText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            popUpHeroCoolTimeText[0].font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            popUpHeroCoolTimeText[1].font = Singleton<LanguageMng>.GetInstance.GetArialFont();
        }
        switch (Singleton<LanguageMng>.GetInstance.e_country)
        {
            case E_Country.한국어:
                s_count = "회";
                break;
            case E_Country.영어:
                s_count = "Times";
                break;
            case E_Country.일본어:
                s_count = "回";
                break;
            case E_Country.중국어:
                s_count = "次";
                break;
            case E_Country.중국어2:
                s_count = "次";
                break;
            default:
                break;
        }
    }
    public void UpdateSellingHero()
    {
        diamondText.text = main.diamond.ToString();
        medalText.text = cal.ChangeNumber(main.medal);

        // Rebinds the three slot items on every call, so they follow whatever objects slot[] holds
        // now.
        for (int i = 0; i < 3; i++)
        {
            heroItem[i] = slot[i].GetComponent<HeroItem>();
            heroItem[i].UpdateData();
        }

        if (renewalCount < 3)
        {
            // Offline catch-up: each full 1800 seconds since renewalStartTime adds one charge and
            // moves the window forward. For example, start 1000 and now 5000 gives elapsed 4000,
            // then 2200, so two charges are added and start becomes 4600.
            renewalCountTime = main.timeNow - renewalStartTime;
            // The loop test is strict while the inner test is not, so elapsed time of exactly 1800
            // leaves the loop; RenewalCharge then sees 0 seconds remaining and grants that charge.
            while (renewalCount < 3 && renewalCountTime > 1800)
            {
                renewalCountTime = main.timeNow - renewalStartTime;
                if (renewalCountTime >= 1800)
                {
                    renewalStartTime += 1800;
                    renewalCount++;
                }
            }
        }
        PlayerPrefs.SetInt("renewalCount", renewalCount);
        // Stored as an int, so fractional seconds of the window start are dropped.
        PlayerPrefs.SetInt("renewalStartTime", (int)renewalStartTime);

        // With all three charges there is no timer to run, so the label shows a full count and
        // zero time.
        if (renewalCount == 3)
        {
            renewalTimeText.text = "3" + s_count + "   00 : 00";
        }
        else
        {
            StartCoroutine(RenewalCharge());
        }
    }

    // 영웅 스펙 최신화
    public void UpdateHeroInfo()
    {
        int i, j, k, m, n;
        // Walks all 25 heroes and derives each one's price and ability values from its grade and
        // level.
        for (i = 0; i < 25; i++)
        {
            j = hero[i].heroGrade;
            k = hero[i].heroLevel;
            if (k > 0)
            {
                heroLevelText[i].text = "Lv. " + k.ToString();
                heroLevelText[i].gameObject.SetActive(true);
                heroEnable[i].gameObject.SetActive(false);
            }
            else
            {
                heroEnable[i].gameObject.SetActive(true);
                heroLevelText[i].gameObject.SetActive(false);
            }
            m = hero[i].heroAbilityCode.Length;
            n = hero[i].heroAbilityDataType[0];
            // The cost tables are indexed by the current level and only read up to level 19, so a
            // hero at level 20 keeps its last prices.
            if (k <= 19)
            {
                hero[i].heroMedalPrice = heroCost[j].medalPrice[k];
                hero[i].heroDiaPrice = heroCost[j].diaPrice[k];
            }
            // Ability values are looked up by data type, then by level. A hero whose
            // heroAbilityCode has length 2 also fills a second value from its second data type.
            hero[i].heroAbility[0] = heroAbility[n].abilityData[k];
            if (m == 2)
            {
                int o = hero[i].heroAbilityDataType[1];
                hero[i].heroAbility[1] = heroAbility[o].abilityData[k];
            }
        }
    }

    /// <summary>
    /// Runs once a second while fewer than three charges are stored and shows the charges plus the
    /// time left in the current 1800-second window.
    /// </summary>
    IEnumerator RenewalCharge()
    {
        while (renewalCount < 3)
        {
            // Remaining time is 1800 minus elapsed. When it reaches zero or less, one charge is
            // granted and the window moves forward by exactly 1800 seconds, so any overshoot
            // carries into the next window.
            renewalCountTime = 1800 - main.timeNow + renewalStartTime;

            if (renewalCountTime <= 0)
            {
                renewalStartTime = renewalStartTime + 1800;
                renewalCount++;
                renewalCountTime = 1800 - main.timeNow + renewalStartTime;
                PlayerPrefs.SetInt("renewalCount", renewalCount);
                PlayerPrefs.SetInt("renewalStartTime", (int)renewalStartTime);
            }

            // Splits the remaining seconds for display. For example, 125.7 gives minute 2 and
            // seconds 5, shown without zero padding as "2 : 5".
            minute = (int)(renewalCountTime / 60);
            renewalCountTime = renewalCountTime - (minute * 60);
            renewalTimeText.text = renewalCount + s_count + "  " + minute + " : " + (int)renewalCountTime;
            yield return new WaitForSeconds(1);
        }
        if (renewalCount == 3)
        {
            renewalTimeText.text = "3" + s_count + "   00 : 00";
        }
        yield break;
    }

    // 무료 갱신 버튼 누를 시 갱신
    public void ClickRenewalFreeButton()
    {
        // Does nothing when no free charge is left.
        if (renewalCount > 0)
        {
            renewalCount--;
            // Dropping from 3 to 2 means no window was running and the coroutine had already
            // ended. The timer therefore restarts from now, and a new coroutine is started.
            if (renewalCount == 2)
            {
                // Seconds elapsed since a fixed reference moment, kept as a double so it can be
                // compared with main.timeNow in RenewalCharge.
                renewalStartTime = UnbiasedTime.Instance.Now().Subtract(new DateTime(2016, 5, 1, 9, 0, 0, UnbiasedTime.Instance.Now().Kind)).TotalSeconds;
                StartCoroutine(RenewalCharge());
            }
            PlayerPrefs.SetInt("renewalCount", renewalCount);
            PlayerPrefs.SetInt("renewalStartTime", (int)renewalStartTime);

            // Refreshes the timer label at once instead of waiting for the coroutine's next tick.
            renewalCountTime = 1800 - main.timeNow + renewalStartTime;
            minute = (int)(renewalCountTime / 60);
            renewalCountTime = renewalCountTime - (minute * 60);
            renewalTimeText.text = renewalCount + s_count + "  " + minute + " : " + (int)renewalCountTime;

            // Each slot is drawn on its own, so the same hero code can land in more than one slot.
            // Clearing soldOut reopens slots bought before the reroll.
            for (int i = 0; i < 3; i++)
            {
                heroItem[i].soldOut = false;
                Renewal(i);
                heroItem[i].heroCode = choiceNumber[i];
                heroItem[i].UpdateData();
            }
        }
    }

    // 유료 갱신 버튼 누를 시 갱신
    public void ClickRenewalPaidButton()
    {
        // A paid reroll costs one diamond and leaves the free charges and their timer untouched.
        if (main.diamond >= 1)
        {
            main.diamond--;
            diamondText.text = main.diamond.ToString();

            for (int i = 0; i < 3; i++)
            {
                heroItem[i].soldOut = false;
                Renewal(i);
                heroItem[i].heroCode = choiceNumber[i];
                heroItem[i].UpdateData();
            }
        }
    }

    /// <summary>
    /// Maps one value from random.RandomNumber to a hero code through cumulative thresholds. Codes
    /// 0 to 5 each cover a band 1170 wide, codes 6 to 10 a band 400 wide, codes 11 to 18 a band 100
    /// wide and codes 19 to 23 a band 30 wide. Anything above 9970 gives code 24, and anything at
    /// or below 1170 gives code 0. For example, 7500 lies in the band above 7420, so it gives code
    /// 7.
    /// </summary>
    void Renewal(int i)
    {
        int number = random.RandomNumber();

        if (number <= 1170)
        {
            choiceNumber[i] = 0;
        }
        else if (number > 1170 && number <= 2340)
        {
            choiceNumber[i] = 1;
        }
        else if (number > 2340 && number <= 3510)
        {
            choiceNumber[i] = 2;
        }
        else if (number > 3510 && number <= 4680)
        {
            choiceNumber[i] = 3;
        }
        else if (number > 4680 && number <= 5850)
        {
            choiceNumber[i] = 4;
        }
        else if (number > 5850 && number <= 7020)
        {
            choiceNumber[i] = 5;
        }
        else if (number > 7020 && number <= 7420)
        {
            choiceNumber[i] = 6;
        }
        else if (number > 7420 && number <= 7820)
        {
            choiceNumber[i] = 7;
        }
        else if (number > 7820 && number <= 8220)
        {
            choiceNumber[i] = 8;
        }
        else if (number > 8220 && number <= 8620)
        {
            choiceNumber[i] = 9;
        }
        else if (number > 8620 && number <= 9020)
        {
            choiceNumber[i] = 10;
        }
        else if (number > 9020 && number <= 9120)
        {
            choiceNumber[i] = 11;
        }
        else if (number > 9120 && number <= 9220)
        {
            choiceNumber[i] = 12;
        }
        else if (number > 9220 && number <= 9320)
        {
            choiceNumber[i] = 13;
        }
        else if (number > 9320 && number <= 9420)
        {
            choiceNumber[i] = 14;
        }
        else if (number > 9420 && number <= 9520)
        {
            choiceNumber[i] = 15;
        }
        else if (number > 9520 && number <= 9620)
        {
            choiceNumber[i] = 16;
        }
        else if (number > 9620 && number <= 9720)
        {
            choiceNumber[i] = 17;
        }
        else if (number > 9720 && number <= 9820)
        {
            choiceNumber[i] = 18;
        }
        else if (number > 9820 && number <= 9850)
        {
            choiceNumber[i] = 19;
        }
        else if (number > 9850 && number <= 9880)
        {
            choiceNumber[i] = 20;
        }
        else if (number > 9880 && number <= 9910)
        {
            choiceNumber[i] = 21;
        }
        else if (number > 9910 && number <= 9940)
        {
            choiceNumber[i] = 22;
        }
        else if (number > 9940 && number <= 9970)
        {
            choiceNumber[i] = 23;
        }
        else
        {
            choiceNumber[i] = 24;
        }
    }


    public void OpenPurcahsePopUp()
    {
        // Only costType 1 and 2 set cost. In every other case the price label below still shows
        // the previous cost.
        if (costType == 1)
        {
            diaOrMedal.sprite = diamond;
            cost = hero[heroCode].heroDiaPrice;
            equipHeroPopUp.gameObject.SetActive(false);
            warHeroPopUp.SetActive(false);
            purchasePopUp.gameObject.SetActive(true);
        }
        else if (costType == 2)
        {
            diaOrMedal.sprite = medal;
            cost = hero[heroCode].heroMedalPrice;
            equipHeroPopUp.gameObject.SetActive(false);
            warHeroPopUp.SetActive(false);
            purchasePopUp.gameObject.SetActive(true);
        }
        else if (costType == 3 && war.warOver == 0)
        {
            purchasePopUp.gameObject.SetActive(false);
            warHeroPopUp.SetActive(false);
            equipHeroPopUp.gameObject.SetActive(true);
        }
        else if (costType == 3 && war.warOver == 1)
        {
            purchasePopUp.gameObject.SetActive(false);
            warHeroPopUp.SetActive(true);
            equipHeroPopUp.gameObject.SetActive(false);
        }
        else
        {
            purchasePopUp.gameObject.SetActive(false);
            warHeroPopUp.SetActive(false);
            equipHeroPopUp.gameObject.SetActive(false);
        }

        diaOrMedalText.text = cal.ChangeNumber(cost);
        
        // i is the current level and indexes per-level tables; reading level i+1 requires those
        // tables to hold at least 21 entries.
        int i = hero[heroCode].heroLevel;
        int j = hero[heroCode].heroGrade;
        int k = hero[heroCode].heroAbilityCode.Length;
        int l = hero[heroCode].heroAbilityDataType[0];
        int z;

        int s = hero[heroCode].skillCode;

        popUpHeroImage.sprite = hero[heroCode].heroSprite;

        popUpHeroNameText.text = hero[heroCode].heroName;
        popUpHeroLevelText.text = "LV. " + i.ToString();
        popUpHeroSkillNameText.text = heroSkillString[s].skillName;
        popUpHeroSkillDescriptionText.text = heroSkillString[s].skillDescription;
        popUpHeroAbilityNameText.text = hero[heroCode].heroAbilityName[0];
        // Below level 20 the popup shows the current and next level side by side. At level 20 the
        // next-level column is filled with "-", which also keeps the i+1 index from being read.
        if (hero[heroCode].heroLevel < 20)
        {
            for (int m = 0; m < 2; m++)
            {
                // Stored values are multipliers shown as a bonus percentage with one decimal; for
                // example, 1.25 becomes "25.0%".
                popUpHeroAbilityText[m].text = ((heroAbility[l].abilityData[i + m] - 1) * 100).ToString("F1") + "%";
                popUpHeroCoolTimeText[m].text = hero[heroCode].skillCoolTime[i + m] + s_second;
                // Skill code 1 shows its buff time scaled by main.autoGold as a gold amount, skill
                // code 3 shows "-", and every other skill shows the raw buff time.
                if (s == 1)
                {
                    popUpHeroBuffTimeText[m].text = cal.ChangeNumber(hero[heroCode].buffTime[i + m] * main.autoGold);
                }
                else if (s == 3)
                {
                    popUpHeroBuffTimeText[m].text = "-";
                }
                else
                {
                    popUpHeroBuffTimeText[m].text = hero[heroCode].buffTime[i + m].ToString();
                }
            }
        }
        else
        {
            popUpHeroAbilityText[0].text = ((heroAbility[l].abilityData[i] - 1) * 100).ToString("F1") + "%";
            popUpHeroCoolTimeText[0].text = hero[heroCode].skillCoolTime[i] + s_second;
            if (s == 1)
            {
                popUpHeroBuffTimeText[0].text = cal.ChangeNumber(hero[heroCode].buffTime[i] * main.autoGold);
            }
            else if (s == 3)
            {
                popUpHeroBuffTimeText[0].text = "-";
            }
            else
            {
                popUpHeroBuffTimeText[0].text = hero[heroCode].buffTime[i].ToString();
            }
            popUpHeroAbilityText[1].text = "-";
            popUpHeroCoolTimeText[1].text = "-";
            if (s == 1)
            {
                popUpHeroBuffTimeText[1].text = "-";
            }
            else if (s == 3)
            {
                popUpHeroBuffTimeText[1].text = "-";
            }
            else
            {
                popUpHeroBuffTimeText[1].text = "-";
            }
        }
        
        // A hero with a second ability gets its name and values appended on new lines under the
        // first ability.
        if (k == 2)
        {   
            z = hero[heroCode].heroAbilityDataType[1];

            popUpHeroAbilityNameText.text = popUpHeroAbilityNameText.text + "\n" + hero[heroCode].heroAbilityName[1];
            popUpHeroAbilityText[0].text = popUpHeroAbilityText[0].text + "\n" + ((heroAbility[z].abilityData[i] - 1) * 100).ToString("F1") + "%";
                
            if (hero[heroCode].heroLevel < 20)
            {
                popUpHeroAbilityText[1].text = popUpHeroAbilityText[1].text + "\n" + ((heroAbility[z].abilityData[i+1] - 1) * 100).ToString("F1") + "%";
            }
            else
            {
                popUpHeroAbilityText[1].text = "-";
            }
        }
        
        // heroGrade indexes a four-entry sprite array, so valid grades run from 0 to 3.
        popUpHeroGrade.sprite = popUpHeroGradeSprite[j];
        popUp.gameObject.SetActive(true);
    }

    /// <summary>
    /// Buys one level of heroCode at the cost set in OpenPurcahsePopUp and places the hero in an
    /// empty equip slot. A too-poor player only has the popup closed.
    /// </summary>
    public void PurchasedHero()
    {
        bool check = false;
        // Level 20 is the cap. A hero at that level is not charged, and the popup stays open.
        if (hero[heroCode].heroLevel <= 19)
        {
            if (costType == 1)
            {
                if (main.diamond >= cost)
                {
                    // Diamonds are an int count, so the cost is truncated before it is subtracted.
                    main.diamond = main.diamond - (int)cost;
                    diamondText.text = main.diamond.ToString();
                    PlayerPrefs.SetInt("diamond", main.diamond);
                    // If the hero is equipped, it is unequipped before the level rises and
                    // equipped again afterwards, so the slot is removed at the old level and
                    // applied again at the new one.
                    for (int i = 0; i < 4; i++)
                    {
                        if (equipHero[i].heroCode == heroCode)
                        {
                            equipHero[i].Unequip();
                            hero[heroCode].heroLevel++;
                            UpdateHeroInfo();
                            equipHero[i].Equip();
                            check = true;
                        }
                    }
                    if (check == false)
                    {
                        hero[heroCode].heroLevel = hero[heroCode].heroLevel + 1;
                        UpdateHeroInfo();
                    }
                    // Marks the bought offer sold out and then redraws all three slot items.
                    heroItem[itemNumber].soldOut = true;
                    for (int j = 0; j < 3; j++)
                    {
                        heroItem[j].UpdateData();
                    }
                    PlayerPrefs.SetInt("heroLevel" + heroCode.ToString(), hero[heroCode].heroLevel);
                    EquipHeroConfirm();
                }
            }
            else if (costType == 2)
            {
                if (main.medal >= cost)
                {
                    // Medals are a double and are saved as a string, unlike the int-saved
                    // diamonds.
                    main.medal = main.medal - cost;
                    medalText.text = cal.ChangeNumber(main.medal);
                    PlayerPrefs.SetString("medal", main.medal.ToString());
                    for (int i = 0; i < 4; i++)
                    {
                        if (equipHero[i].heroCode == heroCode)
                        {
                            equipHero[i].Unequip();
                            hero[heroCode].heroLevel++;
                            UpdateHeroInfo();
                            equipHero[i].Equip();
                            check = true;
                        }
                    }
                    if (check == false)
                    {
                        hero[heroCode].heroLevel = hero[heroCode].heroLevel + 1;
                        UpdateHeroInfo();
                    }
                    heroItem[itemNumber].soldOut = true;
                    for (int j = 0; j < 3; j++)
                    {
                        heroItem[j].UpdateData();
                    }
                    
                    PlayerPrefs.SetInt("heroLevel" + heroCode.ToString(), hero[heroCode].heroLevel);
                    EquipHeroConfirm();
                }
            }
            popUp.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places heroCode in the first empty equip slot, which holds heroCode -1, unless the hero is
    /// already equipped. If every slot is full, nothing is equipped. The popup closes in all cases.
    /// </summary>
    public void EquipHeroConfirm()
    {
        int check = 0;
        for (int i = 0; i < 4; i++)
        {
            if (equipHero[i].heroCode == heroCode)
            {
                check = 1;
            }
        }
        if (check == 0)
        {
            for (int j = 0; j < 4; j++)
            {
                if (equipHero[j].heroCode == -1)
                {
                    equipHero[j].heroCode = heroCode;
                    equipHero[j].UpdateEquipInfo();
                    // Setting j to 4 ends the loop, so only one empty slot is filled.
                    j = 4;
                }
            }
        }
        popUp.gameObject.SetActive(false);
    }

    public void UpdateAbilityText()
    {
        // economy is a fraction, so 0.15 gives a multiplier of 1.15 before auto gold is
        // recalculated.
        main.heroEconomy = 1 + economy;

        main.AutoGoldCalculator_SystemHero();

        // Barracks and factory effects depend on the hero bonuses, so all three of each are
        // refreshed here.
        for (int i = 0; i < 3; i++)
        {
            bar[i].UpdateItemEffect();
            factoryAdd[i].UpdateItemEffect();
        }

        if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
        {
            abilityText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
        }

        // Each label is paired with its value: entry 97 with attack, 99 with training, 98 with
        // economy and 100 with healing. Each value is shown as a percentage, so 0.15 shows as
        // "15.0%".
        abilityText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList[97].Content + " : " + (attack * 100).ToString("F1") + "% "
            + Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content + " : " + (training * 100).ToString("F1") + "%"
            + "\n" + Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content + " : " + (economy * 100).ToString("F1") + "% "
            + Singleton<LanguageMng>.GetInstance.SetLanguageList[100].Content + " : " + (healing * 100).ToString("F1") + "%";
    }

    /// <summary>
    /// Labels each hero's abilities with the same list entries UpdateAbilityText pairs with attack,
    /// economy, training and healing. A hero gets two labels where it has a second ability.
    /// </summary>
    void ChangeAbilityName()
    {
        hero[0].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[1].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[1].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[2].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[97].Content;
        hero[3].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[97].Content;
        hero[3].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[4].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[5].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[5].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[6].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[6].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[7].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[97].Content;
        hero[7].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[8].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[8].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[9].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[100].Content;
        hero[10].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[97].Content;
        hero[11].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[11].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[12].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[12].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[13].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[99].Content;
        hero[14].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[15].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[97].Content;
        hero[15].heroAbilityName[1] = Singleton<LanguageMng>.GetInstance.SetLanguageList[98].Content;
        hero[16].heroAbilityName[0] = Singleton<LanguageMng>.GetInstance.SetLanguageList[97].Content;
    }
}
