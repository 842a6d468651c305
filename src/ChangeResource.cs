/*
 * Switches the game between two art themes. ChangeSpace applies the second set of sprites,
 * animator controllers and war music and shows the other continent toggles, while ChangeRebirth
 * restores the first set. Each resource array stores both sets back to back, and each helper takes
 * the index where a set starts. The offsets ChangeSpace passes therefore equal the size of the
 * first set in each array. Both switches store the chosen mode in main.space and in PlayerPrefs
 * under "space".
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeResource : MonoBehaviour {
    public UnityEngine.UI.Image mainBg;
    public Sprite[] mainBgSprite = new Sprite[2];

    public Animator[] barrackSoldierAni = new Animator[3];
    public UnityEngine.UI.Image[] barrackSoldierGrade = new UnityEngine.UI.Image[3];
    public RuntimeAnimatorController[] soldierAni = new RuntimeAnimatorController[6];

    public Image[] buildingIconImage = new Image[6];
    public Image[] buildingImage = new Image[6];
    public Sprite[] buildingSprite = new Sprite[12];

    public Image[] weaponImage = new Image[3];
    public Image[] productWeaponImage = new Image[3];
    public Image[] loginRewardWeaponImage = new Image[3];
    public Image[] resultWeaponImage = new Image[3];
    public Sprite[] weaponSprite = new Sprite[18];

    public Sprite[] warSceneSoldierSprite = new Sprite[6];
    public Animator[] warSceneAnimator = new Animator[10];
    public RuntimeAnimatorController[] warSceneAni = new RuntimeAnimatorController[10];

    public Toggle[] mapContinentToggle = new Toggle[14];

    public RuntimeAnimatorController[] walkingSoldierAni = new RuntimeAnimatorController[10];

    public AudioClip[] warBGM = new AudioClip[2];

    public MovingArea movingArea;
    public Main main;
    public Map map;
    public WarScene warScene;

    public GameObject kim;

    public void ChangeSpace()
    {
        mainBg.sprite = mainBgSprite[1];
        // The second set starts at entry 3 of 6 soldier controllers, 6 of 12 building sprites, 9
        // of 18 weapon sprites, 5 of 10 walking controllers, 3 of 6 war soldier sprites and 5 of
        // 10 war animators.
        BarrackSoldierResource(3);
        BuildingResource(6);
        WeaponResource(9);
        WarSceneResource(9);
        WalkingSoldierResource(5);
        WarSceneSoldierResource(3);
        WarSceneAnimatorSource(5);

        kim.SetActive(false);

        main.BGM2.clip = warBGM[1];

        // Toggles 0 to 7 belong to the first theme and 8 to 13 to the second. All are switched off
        // before the first toggle of the active set is turned on to match map.continent.
        for(int i = 0; i < 8; i++)
        {
            mapContinentToggle[i].gameObject.SetActive(false);
            mapContinentToggle[i].isOn = false;
        }

        for (int i = 8; i < 14; i++)
        {
            mapContinentToggle[i].gameObject.SetActive(true);
            mapContinentToggle[i].isOn = false;
        }
        map.continent = 8;
        mapContinentToggle[8].isOn = true;

        main.space = 2;
        PlayerPrefs.SetInt("space", 2);
    }
    public void ChangeRebirth()
    {
        kim.SetActive(true);

        mainBg.sprite = mainBgSprite[0];
        BarrackSoldierResource(0);
        BuildingResource(0);
        WeaponResource(0);
        WarSceneResource(0);
        WalkingSoldierResource(0);
        WarSceneSoldierResource(0);
        WarSceneAnimatorSource(0);

        main.BGM2.clip = warBGM[0];

        for (int i = 0; i < 8; i++)
        {
            mapContinentToggle[i].gameObject.SetActive(true);
            mapContinentToggle[i].isOn = false;
        }

        for (int i = 8; i < 14; i++)
        {
            mapContinentToggle[i].gameObject.SetActive(false);
            mapContinentToggle[i].isOn = false;
        }
        map.continent = 0;
        mapContinentToggle[0].isOn = true;

        main.space = 0;
        PlayerPrefs.SetInt("space", 0);
    }

    private void BarrackSoldierResource(int n)
    {
        for (int i = 0; i < 3; ++i)
        {
            barrackSoldierAni[i].runtimeAnimatorController = soldierAni[n+i];
        }
        // Only offset 0 gets the first layout of grade badge positions; any other offset uses the
        // second.
        if (n == 0)
        {
            barrackSoldierGrade[0].transform.localPosition = new Vector2(5f, 48f);
            barrackSoldierGrade[1].transform.localPosition = new Vector2(9f, 50f);
            barrackSoldierGrade[2].transform.localPosition = new Vector2(7f, 51f);

        }
        else
        {
            barrackSoldierGrade[0].transform.localPosition = new Vector2(9f, 60f);
            barrackSoldierGrade[1].transform.localPosition = new Vector2(10f, 60f);
            barrackSoldierGrade[2].transform.localPosition = new Vector2(9f, 59f);
        }

    }

    private void BuildingResource(int n)
    {
        for (int i = 0; i < 6; ++i)
        {
            buildingIconImage[i].sprite = buildingSprite[n + i];
            buildingImage[i].sprite = buildingSprite[n + i];
            Debug.Log(n + i);
        }
    }
    
    public void WarSceneSoldierResource(int n)
    {
        for (int i = 0; i < 3; i++)
        {
            warScene.soldier[i] = warSceneSoldierSprite[i+n];
        }
        for (int i = 0; i < 4; i++)
        {
            if (n == 0)
            {
                warScene.grade_img[i].transform.localPosition = new Vector2(10f, 12.8f);
            }
            else
            {
                warScene.grade_img[i].transform.localPosition = new Vector2(20f, 46f);
            }
        }

    }
    /// <summary>
    /// Ten animators in three groups: 0 to 3 share warSceneAni[n], 4 to 6 share n+1, and 7 to 9
    /// take n+2 to n+4. With n = 5 they use controllers 5, 6 and 7 to 9.
    /// </summary>
    public void WarSceneAnimatorSource(int n)
    {
        for (int i = 0; i < 4; i++)
        {
            warSceneAnimator[i].runtimeAnimatorController = warSceneAni[n];
        }
        for (int i = 4; i < 7; i++)
        {
            warSceneAnimator[i].runtimeAnimatorController = warSceneAni[n+1];
        }
        for (int i = 2; i < 5; i++)
        {
            warSceneAnimator[5+i].runtimeAnimatorController = warSceneAni[n+i];
        }
    }

    /// <summary>
    /// Each weapon set holds tanks, flights and battleships in blocks of three. With n = 9, tanks
    /// use sprites 9 to 11, flights 12 to 14 and battleships 15 to 17.
    /// </summary>
    public void WarSceneResource(int n)
    {
        for (int i = 0; i < 3; i++)
        {
            warScene.tank[i] = weaponSprite[n + i];
            warScene.flight[i] = weaponSprite[n + i+3];
            warScene.battleShip[i] = weaponSprite[n + i+6];
        }
    }

    public void WeaponResource(int n)
    {
        int weaponCount = 0;
        for (int i = 0; i < 3; i++)
        {            
            // The saved factory level, default 0, picks the grade inside each weapon's block of
            // three: n = 9, weapon 2 and level 1 give sprite 9 + 6 + 1 = 16. Levels must stay 0 to
            // 2 to remain inside the block.
            weaponCount = PlayerPrefs.GetInt("factoryItemLevel"+ i, 0);
            weaponCount = n + i * 3 + weaponCount;      //사진 등급별로 차이
            weaponImage[i].sprite = weaponSprite[weaponCount];
            productWeaponImage[i].sprite = weaponSprite[weaponCount];
            loginRewardWeaponImage[i].sprite = weaponSprite[weaponCount];
            resultWeaponImage[i].sprite = weaponSprite[weaponCount];
        }
    }

    private void WalkingSoldierResource(int n)
    {
        for (int i = 0; i < 5; ++i)
        {
            movingArea.ani[i] = walkingSoldierAni[n+i];
        }
        if (n == 0)
        {
            // These are per-grade badge coordinates for the first theme; the second theme uses one
            // position for all five grades.
            movingArea.gradeCoordinate[0] = new Vector2(0.1f, 0.47f);
            movingArea.gradeCoordinate[1] = new Vector2(0.12f, 0.5f);
            movingArea.gradeCoordinate[2] = new Vector2(0.12f, 0.5f);
            movingArea.gradeCoordinate[3] = new Vector2(0.17f, 0.54f);
            movingArea.gradeCoordinate[4] = new Vector2(0.17f, 0.57f);

        }
        else
        {
            for(int i = 0; i<5; ++i)
            {
                movingArea.gradeCoordinate[i] = new Vector2(0.1f, 0.6f);
            }
        }
            // The arrays are filled first, so DeleteSoldier and SelectSoldier run with the swapped
            // controllers and coordinates already in place.
            movingArea.DeleteSoldier();
            movingArea.SelectSoldier();
    } 
}
