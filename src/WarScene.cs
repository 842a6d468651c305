/*
 * Plays the battle screen for a running war. StartWar sets the music, hero animators, a background
 * by region and vehicle sprites by factory level, then starts two coroutines. SoldierDisplay
 * reveals up to four soldier slots and then the enemies. WarProgressBar polls War.Battle every
 * second with the time elapsed since main.startBattleTime, and shows both sides' power and the
 * attacker's share on a slider until main.battleTime becomes zero. It then shows the win or loss
 * text and the result button, and closes the scene five seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class WarSceneSoldier
{
    public Sprite soldier;
    public RuntimeAnimatorController fireEffect;
    public Sprite grade;
}

public class WarScene : MonoBehaviour
{
    public War war;
    public Main main;
    public Calculator cal;
    public HeroStore heroStore;

    public Sprite[] bg = new Sprite[7];
    public Sprite[] tank = new Sprite[3];
    public Sprite[] flight = new Sprite[3];
    public Sprite[] battleShip = new Sprite[3];
    public Sprite[] soldier = new Sprite[3];
    public Sprite[] grade = new Sprite[18];

    /// <summary>
    /// Elapsed real seconds plus one, passed to War.Battle on each poll.
    /// </summary>
    public double battleTime;

    public Image background;
    public GameObject tank_obj;
    public GameObject flight_obj;
    public GameObject battleShip_obj;
    public GameObject warCanvas;
    public Image tank_img;
    public Image flight_img;
    public Image battleShip_img;

    public Text attackerPowText;
    public Text attackerAdjPowText;
    public Text defenderPowText;

    double attackerPow;
    /// <summary>
    /// Attacker power times War's ratio, on the same scale as defender power.
    /// </summary>
    double attackerAdjPow;
    double defenderPow;

    Coroutine warProgressRoutine;

    public Slider warProgress;

    public Animator[] hero = new Animator[4];
    public GameObject[] soldier_obj = new GameObject[4];
    public GameObject[] enemy_obj = new GameObject[4];
    public GameObject[] hero_obj = new GameObject[4];

    public FactoryItem[] factoryItem = new FactoryItem[3];
    public EquipHero[] equipHero = new EquipHero[4];

    public Image[] soldier_img = new Image[4];
    public Image[] grade_img = new Image[4];

    public int region;
    public GameObject resultButton;
    public Text resultText;

    /// <summary>
    /// Reads war.region and war.popBefore, which War's StartWar or Expect fill.
    /// </summary>
    public void StartWar()
    {
        main.BGM1.enabled = false;
        main.BGM2.enabled = true;

        region = war.region;
        resultButton.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            int hero_Code = equipHero[i].heroCode;

            if (hero_Code != -1)
            {
                hero[i].runtimeAnimatorController = heroStore.hero[hero_Code].heroAnimator;
                hero_obj[i].SetActive(true);
            }
            else
            {
                hero_obj[i].SetActive(false);
            }
        }

        // Background bands by region: below 96, 96 to 103, 104 to 111, 112 to 119, 120 to 135, 136
        // to 183, and 184 and above.
        if (region < 96)
        {
            background.sprite = bg[0];
        }
        else if (region < 104)
        {
            background.sprite = bg[1];
        }
        else if (region < 112)
        {
            background.sprite = bg[2];
        }
        else if (region < 120)
        {
            background.sprite = bg[3];
        }
        else if (region < 136)
        {
            background.sprite = bg[4];
        }
        else if (region < 184)
        {
            background.sprite = bg[5];
        }
        else
        {
            background.sprite = bg[6];
        }

        // Tiers 14, 18 and 20 each show their vehicle only if any of those units fought. Factory
        // levels 0 and 1 pick the first two sprites, and any other level picks the third.
        if (war.popBefore[14] == 0)
        {
            tank_obj.gameObject.SetActive(false);
        }
        else
        {
            tank_obj.gameObject.SetActive(true);
            if (factoryItem[0].factoryLevel == 0)
            {
                tank_img.sprite = tank[0];
            }
            else if (factoryItem[0].factoryLevel == 1)
            {
                tank_img.sprite = tank[1];
            }
            else
            {
                tank_img.sprite = tank[2];
            }
        }

        if (war.popBefore[18] == 0)
        {
            flight_obj.gameObject.SetActive(false);
        }
        else
        {
            flight_obj.gameObject.SetActive(true);
            if (factoryItem[1].factoryLevel == 0)
            {
                flight_img.sprite = flight[0];
            }
            else if (factoryItem[1].factoryLevel == 1)
            {
                flight_img.sprite = flight[1];
            }
            else
            {
                flight_img.sprite = flight[2];
            }
        }

        if (war.popBefore[20] == 0)
        {
            battleShip_obj.gameObject.SetActive(false);
        }
        else
        {
            battleShip_obj.gameObject.SetActive(true);
            if (factoryItem[2].factoryLevel == 0)
            {
                battleShip_img.sprite = battleShip[0];
            }
            else if (factoryItem[2].factoryLevel == 1)
            {
                battleShip_img.sprite = battleShip[1];
            }
            else
            {
                battleShip_img.sprite = battleShip[2];
            }
        }

        warCanvas.gameObject.SetActive(true);
        warProgressRoutine = StartCoroutine(WarProgressBar());
        StartCoroutine(SoldierDisplay());
    }

    IEnumerator SoldierDisplay()
    {
        int x = 0;

        for (int i = 0; i < 4; i++)
        {
            enemy_obj[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < 4; i++)
        {
            soldier_obj[i].gameObject.SetActive(false);
        }

        // Scans tiers 10 down to 0 so the highest occupied tiers fill the four slots first. Each
        // checked tier waits 0.07 s, even when empty.
        for (int i = 10; i >= 0; i--)
        {
            if (x >= 4)
            {
                break;
            }
            else
            {
                if (war.popBefore[i] > 0)
                {
                    soldier_obj[x].gameObject.SetActive(true);
                    grade_img[x].sprite = grade[i];
                    // (int)(i * 0.25) maps tiers 0 to 3 to sprite 0, 4 to 7 to sprite 1 and 8 to
                    // 10 to sprite 2.
                    soldier_img[x].sprite = soldier[(int)(i * 0.25f)];
                    x++;
                }
                yield return new WaitForSeconds(0.07f);
            }
        }

        for (int i = 0; i < 4; i++)
        {
            // When space is above 0, slot 0 is skipped, so only three enemies appear, 0.3 s apart.
            if (main.space > 0 && i == 0)
            {
                i = 1;
            }
            enemy_obj[i].gameObject.SetActive(true);
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Calling this again finds the handle null and only repeats the music and UI steps.
    /// </summary>
    public void CloseWarScene()
    {
        if (warProgressRoutine != null)
        {
            StopCoroutine(warProgressRoutine);
            warProgressRoutine = null;
        }
        main.BGM2.enabled = false;
        main.BGM1.enabled = true;
        resultButton.SetActive(false);
        warCanvas.gameObject.SetActive(false);
    }

    IEnumerator WarProgressBar()
    {
        // Survive sets main.battleTime to zero, and a war with a computed time of zero shows the
        // result at once.
        while (main.battleTime != 0)
        {
            battleTime = main.timeNow - main.startBattleTime + 1;

            war.Battle(battleTime);
            attackerPow = war.attackerPow;
            attackerAdjPow = war.adjustedAttackerRatio * attackerPow;
            // Past the end time the losing side's power goes negative; it is shown as zero and
            // that side's sprites are hidden.
            if (attackerPow < 0)
            {
                attackerPow = 0;
                attackerAdjPow = 0;
                tank_obj.gameObject.SetActive(false);
                flight_obj.gameObject.SetActive(false);
                battleShip_obj.gameObject.SetActive(false);
                for (int i = 0; i < 4; i++)
                {
                    soldier_obj[i].gameObject.SetActive(false);
                }
            }
            defenderPow = war.defenderPow;
            if (defenderPow < 0)
            {
                defenderPow = 0;
                for (int i = 0; i < 4; i++)
                {
                    enemy_obj[i].gameObject.SetActive(false);
                }
            }
            // The slider shows the attacker's share of adjusted power; for example, 300 against
            // 100 gives 0.75.
            warProgress.value = (float)(attackerAdjPow / (attackerAdjPow + defenderPow));
            attackerPowText.text = "(" + cal.ChangeNumber(attackerPow) + ")";
            attackerAdjPowText.text = cal.ChangeNumber(attackerAdjPow);
            defenderPowText.text = cal.ChangeNumber(defenderPow);

            yield return new WaitForSeconds(1.0f);
        }

		// Language-list entries 141 and 143 give the win and loss texts, with the Arial font for
		// three languages.
		if (war.victory)
        {
			if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어
				|| Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
				resultText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            resultText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList[141].Content;
        }
        else
        {
			if (Singleton<LanguageMng>.GetInstance.e_country == E_Country.일본어 || Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어
				|| Singleton<LanguageMng>.GetInstance.e_country == E_Country.중국어2)
				resultText.font = Singleton<LanguageMng>.GetInstance.GetArialFont();
            resultText.text = Singleton<LanguageMng>.GetInstance.SetLanguageList[143].Content;
        }

        resultButton.SetActive(true);

        // The result stays up for five seconds before CloseWarScene hides the canvas and restores
        // the first music track.
        yield return new WaitForSeconds(5.0f);

        CloseWarScene();
    }
}
