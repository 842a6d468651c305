/*
 * Saves and restores the whole game through Google Play Games saved games. Start activates the
 * platform with saved games enabled and signs in. GameDataSave and GameDataLoad set mSaving, cover
 * the screen with the untouchable overlay and open the single "GameData" slot; SavedGameOpened
 * then writes saveData or reads the stored bytes. CloudLoad splits the loaded text on spaces,
 * picks a layout by field count and maps each field onto PlayerPrefs keys before slr.Load rebuilds
 * the game. Every path ends by showing okButton with a success or failure message.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames; 
using GooglePlayGames.BasicApi; 
using GooglePlayGames.BasicApi.SavedGame; 
using System; 
using System.Text;
using UnityEngine.UI;

public class androidPluginManager : CloudStoreInterface
{
    
    public Main main;
    public SaveLoadRebirth slr;

    /// <summary>
    /// Set before each open so SavedGameOpened knows whether the request is a save or a load; a
    /// second request issued before the first callback would overwrite it.
    /// </summary>
    bool mSaving;
    public Image untouchable;
    public Text saveLoadText;
    public Button okButton;
    /// <summary>
    /// Space-separated text that becomes the save body; SavedGameOpened encodes whatever it holds
    /// when the open succeeds.
    /// </summary>
    public string  saveData;

    public EquipHero[] equipHero = new EquipHero[4];
    public PremiumItem[] premiumItem = new PremiumItem[3];
    
    void Start ()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .EnableSavedGames()
        .Build();

        PlayGamesPlatform.InitializeInstance(config); PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        StartCoroutine(Login());
    }

    public void LoginButton()
    {
        StartCoroutine(Login());
    }

    IEnumerator Login()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                }
            });
        }
        else
        {
            ((PlayGamesPlatform)Social.Active).SignOut();
        }

        // Login returns after this one-second wait without waiting for the authentication
        // callback, so callers that yield on it resume after the delay whether or not sign-in
        // finished.
        yield return new WaitForSeconds(1f);
    }

    public void GameDataSave()
    {
        saveLoadText.text = "save...";
        untouchable.gameObject.SetActive(true);

        // slr.CloudSave runs first, before the asynchronous open, and the bytes written are
        // whatever saveData holds when SavedGameOpened runs.
        slr.CloudSave();
        
        mSaving = true;
        StartCoroutine(SavedGameSelected());
    }

    public void GameDataLoad()
    {
        saveLoadText.text = "Load...";
        untouchable.gameObject.SetActive(true);

        // Display updates stay stopped for the whole load and resume in SavedGameLoaded, which
        // every load path reaches.
        main.StopDisplay();

        mSaving = false;
        StartCoroutine(SavedGameSelected());
    }

    public IEnumerator SavedGameSelected()
    {
        // With no signed-in user Login runs first, and the open below is sent after its wait
        // whether or not sign-in succeeded; if the slot holds conflicting versions, the library
        // keeps the one with the longest playtime.
        if (!Social.localUser.authenticated)
        {
            yield return StartCoroutine(Login());
        }
        
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution("GameData", DataSource.ReadCacheOrNetwork, SavedGame.ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
    }

    public void SavedGameOpened(SavedGame.SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGame.SavedGameRequestStatus.Success)
        {
            if (mSaving)
            {
                // Encoding.Default is used here and in SavedGameLoaded, so the same platform
                // encoding turns the text into bytes and back.
                byte[] data = Encoding.Default.GetBytes(saveData);
                
                TimeSpan playedTime = DateTime.Now.Subtract(DateTime.Now);

                SavedGameMetadataUpdate updatedMetadata = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedPlayedTime(playedTime).WithUpdatedDescription("Saved Game at " + DateTime.Now).Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, data, SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else if (mSaving)
        {
            // A failed open is passed on with its status, so the save or load handler still shows
            // the failure text and the OK button.
            SavedGameWritten(status, game);
        }
        else
        {
            SavedGameLoaded(status, null);
        }
    }

    public void SavedGameLoaded(SavedGame.SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGame.SavedGameRequestStatus.Success)
        {
            // A successful read hands the text to CloudLoad, which reports Load Success or Load
            // Fail itself, depending on the field count.
            string loadData = Encoding.Default.GetString(data);

            CloudLoad(loadData);
        }
        else
        {
            saveLoadText.text = "Load Fail";
        }


        // Runs after both outcomes, so the OK button appears and the display resumes whenever
        // CloudLoad returns normally.
        okButton.gameObject.SetActive(true);
        main.StartDisplay();

    }

    public void CloudLoad(string loadData)
    {
        // Stored timestamps are seconds since a fixed moment built with the same DateTimeKind as
        // UnbiasedTime's clock, truncated to int when written below.
        TimeSpan ts = UnbiasedTime.Instance.Now() - new DateTime(2016, 5, 01, 9, 0, 0, UnbiasedTime.Instance.Now().Kind);
        double currentEpochTime = ts.TotalSeconds;

        char[] delimiterChars = { ' ' };
        // Fields are separated by single spaces; consecutive spaces would produce empty fields and
        // shift every later index.
        string[] saveSplit = loadData.Split(delimiterChars);


        // Exactly 643 fields is the shorter layout: six values per special barracks at 0-17,
        // equipped heroes 18-21, buffs 22-23, upgrades 24-36, systems 37-42, hero levels 43-59,
        // soldier pairs 60-101, independence 102-205, infrastructure 206-621, then single values
        // 622-642.
        if(saveSplit.Length == 643)
        {
           
            if(saveSplit.Length == 643)
            {
                // The shorter layout marks the save as season2 0, which later makes medal an int.
                PlayerPrefs.SetInt("season2", 0);
            }
            

            //특수병과
            for (int i = 0; i < 3; i++)
            {
                // A field that int.Parse rejects throws here or further on, leaving the keys
                // already written in place and skipping slr.Load.
                PlayerPrefs.SetInt("barrackItemCount" + i, int.Parse(saveSplit[i * 6]));
                PlayerPrefs.SetInt("heroItemCode" + i, int.Parse(saveSplit[1 + i * 6]));
                PlayerPrefs.SetInt("heroItemSoldOut" + i, int.Parse(saveSplit[2 + i * 6]));
                PlayerPrefs.SetInt("factoryItemCount" + i, int.Parse(saveSplit[3 + i * 6]));
                PlayerPrefs.SetInt("factoryItemLevel" + i, int.Parse(saveSplit[4 + i * 6]));
                PlayerPrefs.SetInt("factoryWaiting" + i, int.Parse(saveSplit[5 + i * 6]));

                // Values this layout lacks are reset: no factory add count, training restarted at
                // the current time, and premium items cleared.
                PlayerPrefs.SetInt("FactoryAddCount" + i, 0);
                PlayerPrefs.SetInt("factoryStartTrainingTime" + i, (int)currentEpochTime);

                PlayerPrefs.SetInt("premiumItemCount" + i, 0);
            }

            //영웅
            for (int i = 0; i < 4; i++)
            {
                // The slot's unequip update runs while the previous equipHeroCode value is still
                // stored.
                equipHero[i].UpdateUnequipInfo();
                PlayerPrefs.SetInt("equipHeroCode" + i, int.Parse(saveSplit[3 * 6 + i]));
            }

            //버프템
            for (int i = 0; i < 2; i++)
            {
                PlayerPrefs.SetInt("iubCount" + i, int.Parse(saveSplit[22 + i]));
            }

            //업글템
            for (int i = 0; i < 13; i++)
            {
                PlayerPrefs.SetInt("itemUpgradeCount" + i, int.Parse(saveSplit[24 + i]));
            }

            //시스템
            for (int i = 0; i < 6; i++)
            {
                PlayerPrefs.SetInt("systemUpgradeCount" + i, int.Parse(saveSplit[37 + i]));
            }
            // Keys that only the longer layout holds are zeroed so values from an earlier game do
            // not survive: system upgrades 6-7, hero levels 17-24, independence 104-215 and
            // infrastructure 416-863.
            PlayerPrefs.SetInt("systemUpgradeCount" + 6, 0);
            PlayerPrefs.SetInt("systemUpgradeCount" + 7, 0);

            //영웅레벨
            for (int i = 0; i < 17; i++)
            {
                PlayerPrefs.SetInt("heroLevel" + i, int.Parse(saveSplit[43 + i]));
            }
            for (int i = 17; i < 25; i++)
            {
                PlayerPrefs.SetInt("heroLevel" + i, 0);
            }
            
            //병사
            for (int i = 0; i < 21; i++)
            {
                PlayerPrefs.SetInt("soldierPop" + i, int.Parse(saveSplit[60 + i * 2]));
                PlayerPrefs.SetInt("popBefore" + i, int.Parse(saveSplit[61 + i * 2]));
            }
            
            //순차적 목표달성
            for (int i = 0; i < 104; i++)
            {
                PlayerPrefs.SetInt("independence" + i, int.Parse(saveSplit[102 + i]));
            }

            for (int i = 104; i < 216; i++)
            {
                PlayerPrefs.SetInt("independence" + i, 0);
            }

            for (int i = 0; i < 416; i++)
            {
                PlayerPrefs.SetInt("infrastructure" + i, int.Parse(saveSplit[206 + i]));
            }

            for (int i = 416; i < 864; i++)
            {
                PlayerPrefs.SetInt("infrastructure" + i, 0);
            }

            PlayerPrefs.SetInt("fourthCityIndependence", int.Parse(saveSplit[622]));


            //데이터
            PlayerPrefs.SetInt("achieveEconomyCount", int.Parse(saveSplit[623]));
            PlayerPrefs.SetInt("achieveContinentCount", int.Parse(saveSplit[624]));
            PlayerPrefs.SetInt("achieveTrainingCount", int.Parse(saveSplit[625]));
            PlayerPrefs.SetInt("achieveTraining", int.Parse(saveSplit[626]));
            PlayerPrefs.SetInt("achievePromotionCount", int.Parse(saveSplit[627]));
            PlayerPrefs.SetInt("achievePromotion", int.Parse(saveSplit[628]));
            PlayerPrefs.SetInt("achieveFirstPromotionCount", int.Parse(saveSplit[629]));
            PlayerPrefs.SetInt("achieveFirstPromotionFlag", int.Parse(saveSplit[630]));
            PlayerPrefs.SetInt("renewalCount", int.Parse(saveSplit[631]));
            PlayerPrefs.SetInt("achieveIndependenceCityCount", int.Parse(saveSplit[632]));
            PlayerPrefs.SetInt("achieveIndependenceCity", int.Parse(saveSplit[633]));
            PlayerPrefs.SetFloat("adjustedAttackerRatio", float.Parse(saveSplit[634]));
            PlayerPrefs.SetInt("warRegion", int.Parse(saveSplit[635]));
            PlayerPrefs.SetFloat("constantTimeValue", float.Parse(saveSplit[636]));
            PlayerPrefs.SetInt("warOver", int.Parse(saveSplit[637]));
            // Gold is stored as the raw field text, not parsed.
            PlayerPrefs.SetString("gold", saveSplit[638]);

            if(PlayerPrefs.GetInt("season2", 0) == 0)
            {
                // With season2 0 the medal is stored as an int; the key is deleted first so any
                // string value previously stored under it is removed.
                PlayerPrefs.DeleteKey("medal");
                PlayerPrefs.SetInt("medal", int.Parse(saveSplit[639]));
            }
            else
            {
                PlayerPrefs.SetString("medal", saveSplit[639]);
            }

            PlayerPrefs.SetInt("diamond", int.Parse(saveSplit[640]));
            PlayerPrefs.SetInt("storyCount", int.Parse(saveSplit[641]));
            PlayerPrefs.SetInt("facebook", int.Parse(saveSplit[642]));

            // Time-based counters restart from the moment of loading, not from values in the save.
            PlayerPrefs.SetInt("renewalStartTime", (int)currentEpochTime);
            PlayerPrefs.SetInt("startBattleTime", (int)currentEpochTime);
            PlayerPrefs.SetInt("timeNow", (int)currentEpochTime);

            // slr.Load runs only after every key is written, so it rebuilds state from the loaded
            // values.
            slr.Load();

            saveLoadText.text = "Load Success";
            untouchable.gameObject.SetActive(true);
            slr.etcCanvas.SetActive(true);
        }

        else if( saveSplit.Length > 1216 )
        {
           

            // The longer layout needs at least 1217 fields: seven values per special barracks at
            // 0-20, heroes 21-24, buffs 25-26, upgrades 27-39, systems 40-47, hero levels 48-72,
            // soldier pairs 73-114, independence 115-330, infrastructure 331-1194 and single
            // values 1195-1216; fields past 1216 are ignored. Only an exact count of 1217 sets
            // season2 to 1, so a longer save keeps the stored season2 value, and that value
            // decides how medal is written.
            if (saveSplit.Length == 1217)
            {
                PlayerPrefs.SetInt("season2", 1);
            }
            

            //특수병과
            for (int i = 0; i < 3; i++)
            {
                PlayerPrefs.SetInt("barrackItemCount" + i, int.Parse(saveSplit[i * 7]));
                PlayerPrefs.SetInt("heroItemCode" + i, int.Parse(saveSplit[1 + i * 7]));
                PlayerPrefs.SetInt("heroItemSoldOut" + i, int.Parse(saveSplit[2 + i * 7]));
                PlayerPrefs.SetInt("factoryItemCount" + i, int.Parse(saveSplit[3 + i * 7]));
                PlayerPrefs.SetInt("factoryItemLevel" + i, int.Parse(saveSplit[4 + i * 7]));
                PlayerPrefs.SetInt("factoryWaiting" + i, int.Parse(saveSplit[5 + i * 7]));
                PlayerPrefs.SetInt("FactoryAddCount" + i, int.Parse(saveSplit[6 + i * 7]));
                PlayerPrefs.SetInt("factoryStartTrainingTime" + i, (int)currentEpochTime);
                PlayerPrefs.SetInt("premiumItemStartBuffTime" + i, 0);
                PlayerPrefs.SetInt("premiumItemCount" + i, 0);
            }

            //영웅
            for (int i = 0; i < 4; i++)
            {
                equipHero[i].UpdateUnequipInfo();
                PlayerPrefs.SetInt("equipHeroCode" + i, int.Parse(saveSplit[21 + i]));
            }

            //버프템
            for (int i = 0; i < 2; i++)
            {
                PlayerPrefs.SetInt("iubCount" + i, int.Parse(saveSplit[25 + i]));
            }

            //업글템
            for (int i = 0; i < 13; i++)
            {
                PlayerPrefs.SetInt("itemUpgradeCount" + i, int.Parse(saveSplit[27 + i]));
            }

            //시스템
            for (int i = 0; i < 8; i++)
            {
                PlayerPrefs.SetInt("systemUpgradeCount" + i, int.Parse(saveSplit[40 + i]));
            }
            

            //영웅레벨
            for (int i = 0; i < 25; i++)
            {
                PlayerPrefs.SetInt("heroLevel" + i, int.Parse(saveSplit[48 + i]));
            }
           

            //병사
            for (int i = 0; i < 21; i++)
            {
                PlayerPrefs.SetInt("soldierPop" + i, int.Parse(saveSplit[73 + i * 2]));
                PlayerPrefs.SetInt("popBefore" + i, int.Parse(saveSplit[74 + i * 2]));
            }
            

            //순차적 목표달성
            for (int i = 0; i < 216; i++)
            {
                PlayerPrefs.SetInt("independence" + i, int.Parse(saveSplit[115 + i]));
            }


            for (int i = 0; i < 864; i++)
            {
                PlayerPrefs.SetInt("infrastructure" + i, int.Parse(saveSplit[331 + i]));
            }


            PlayerPrefs.SetInt("fourthCityIndependence", int.Parse(saveSplit[1195]));


            //데이터
            PlayerPrefs.SetInt("achieveEconomyCount", int.Parse(saveSplit[1196]));
            PlayerPrefs.SetInt("achieveContinentCount", int.Parse(saveSplit[1197]));
            PlayerPrefs.SetInt("achieveTrainingCount", int.Parse(saveSplit[1198]));
            PlayerPrefs.SetInt("achieveTraining", int.Parse(saveSplit[1199]));
            PlayerPrefs.SetInt("achievePromotionCount", int.Parse(saveSplit[1200]));
            PlayerPrefs.SetInt("achievePromotion", int.Parse(saveSplit[1201]));
            PlayerPrefs.SetInt("achieveFirstPromotionCount", int.Parse(saveSplit[1202]));
            PlayerPrefs.SetInt("achieveFirstPromotionFlag", int.Parse(saveSplit[1203]));
            PlayerPrefs.SetInt("renewalCount", int.Parse(saveSplit[1204]));
            PlayerPrefs.SetInt("achieveIndependenceCityCount", int.Parse(saveSplit[1205]));
            PlayerPrefs.SetInt("achieveIndependenceCity", int.Parse(saveSplit[1206]));
            PlayerPrefs.SetFloat("adjustedAttackerRatio", float.Parse(saveSplit[1207]));
            PlayerPrefs.SetInt("warRegion", int.Parse(saveSplit[1208]));
            PlayerPrefs.SetFloat("constantTimeValue", float.Parse(saveSplit[1209]));
            PlayerPrefs.SetInt("warOver", int.Parse(saveSplit[1210]));
            PlayerPrefs.SetString("gold", saveSplit[1211]);
            
            if(PlayerPrefs.GetInt("season2", 0) == 0)
            {
                PlayerPrefs.DeleteKey("medal");
                PlayerPrefs.SetInt("medal", int.Parse(saveSplit[1212]));
            }
            else
            {
                PlayerPrefs.SetString("medal", saveSplit[1212]);
            }


            PlayerPrefs.SetInt("diamond", int.Parse(saveSplit[1213]));
            PlayerPrefs.SetInt("storyCount", int.Parse(saveSplit[1214]));
            PlayerPrefs.SetInt("facebook", int.Parse(saveSplit[1215]));
            PlayerPrefs.SetInt("space", int.Parse(saveSplit[1216]));

            PlayerPrefs.SetInt("renewalStartTime", (int)currentEpochTime);
            PlayerPrefs.SetInt("startBattleTime", (int)currentEpochTime);
            PlayerPrefs.SetInt("timeNow", (int)currentEpochTime);

            slr.Load();

            saveLoadText.text = "Load Success";
            untouchable.gameObject.SetActive(true);
            slr.etcCanvas.SetActive(true);
        }
        else
        {
            // Any other field count writes no key and reports failure.
            saveLoadText.text = "Load Fail";
        }
    }

    public void SavedGameWritten(SavedGame.SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGame.SavedGameRequestStatus.Success)
        {
            saveLoadText.text = "Save Success";
        }
        else
        {
            saveLoadText.text = "Save Fail";
        }

        // The OK button appears after both a successful and a failed save.
        okButton.gameObject.SetActive(true);

    }

}
