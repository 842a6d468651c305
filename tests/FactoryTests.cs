/*
 * Drives the first factory from locked to unlocked for gold, through diamond levels, a training
 * queue and the space mode that trains with no queue, using soldier type 14 as its weapon. Each
 * test builds a fresh scene and reads results from Main, Factory, FactoryItem and
 * SoldierAndWeapon. Offline catch-up is checked by writing a past start time into PlayerPrefs and
 * then calling Restart, so the write must come before the restart.
 */
using UnityEngine;
using Xunit;

public class FactoryTests : GameTest
{
    static Main M => Get<Main>();
    /// <summary>
    /// Each access calls Get again, so after a Restart it reads the rebuilt scene's array, not the
    /// old one.
    /// </summary>
    static int[] Pop => Get<SoldierAndWeapon>().soldierPop;

    [Fact]
    public void FactoryUnlocksForGoldLevelsForDiamondsAndTrainsAQueuedWeapon()
    {
        Start();
        M.gold = 1000; M.diamond = 20;
        FactoryItem item = Get<FactoryItem>(0);
        Factory f = Get<Factory>(0);
        item.PurchasedFactory();
        // Unlocking costs 100 gold: 1000 becomes 900.
        Assert.Equal(900, M.gold);
        Assert.True(f.gameObject.activeSelf);
        Assert.False(f.lockImage.gameObject.activeSelf);
        Assert.Equal(("5", 100), (item.costText.text, Get<SoldierAndWeapon>().soldierPow[14]));
        for (int i = 0; i < 3; i++) item.PurchasedFactory();   // the third level is refused
        // The 20 diamonds pay 5 and then 10 for the two levels, leaving 5, and weapon power climbs
        // from 100 to 400; the refused third level spends nothing.
        Assert.Equal((5, 2, 400), (M.diamond, item.factoryLevel, Get<SoldierAndWeapon>().soldierPow[14]));
        Assert.Equal("MAX", item.costText.text);
        Assert.Equal(2, PlayerPrefs.GetInt("factoryItemLevel0"));

        f.PurchasedItem();
        // Queuing one weapon costs 30 gold, so 900 becomes 870.
        Assert.Equal((870, 1), (M.gold, f.waiting));
        Assert.True(f.weaponImage[0].gameObject.activeSelf);
        // Polls in 0.2 s steps for at most 6 s and stops as soon as the 3 s training has credited
        // one weapon.
        for (int i = 0; i < 30 && Pop[14] == 0; i++) Engine.Run(0.2);
        Assert.Equal((1, 0), (Pop[14], f.waiting));
        Assert.False(f.weaponImage[0].gameObject.activeSelf);
        Assert.Equal(400, M.power);
    }

    [Fact]
    public void QueueHoldsFiveAndCatchesUpAfterRestart()
    {
        Start();
        M.gold = 1000;
        Get<FactoryItem>(0).PurchasedFactory();
        for (int i = 0; i < 6; i++) Get<Factory>(0).PurchasedItem();
        // The sixth request is refused: 100 for the unlock plus five weapons at 30 leaves 750.
        Assert.Equal((5, 750), (Get<Factory>(0).waiting, M.gold));

        // 7 s closed with 3 s per weapon: two are done, three still queued.
        int start = (int)M.timeNow - 7;
        // The start time is written before Restart so the rebuilt scene reads it on load.
        PlayerPrefs.SetInt("factoryStartTrainingTime0", start);
        Restart();
        Factory f = Get<Factory>(0);
        Assert.Equal((3, 2), (f.waiting, Pop[14]));
        Assert.Equal(new[] { true, true, true, false, false }, System.Array.ConvertAll(f.weaponImage, w => w.gameObject.activeSelf));
        // The start moves on by the 6 s the two finished weapons used, so the spare second of
        // progress carries over.
        Assert.Equal(start + 6, PlayerPrefs.GetInt("factoryStartTrainingTime0"));

        // Long closed: only the queued three are added.
        PlayerPrefs.SetInt("factoryStartTrainingTime0", (int)M.timeNow - 100);
        Restart();
        // 100 s would pay for 33 weapons, but only the three queued ones are credited: 2 + 3 = 5.
        Assert.Equal((0, 5), (Get<Factory>(0).waiting, Pop[14]));
        Assert.Equal(0, PlayerPrefs.GetInt("factoryWaiting0"));
    }

    [Fact]
    public void ContinuousModeOnceSpaceOpensWithExtraFactoryLevels()
    {
        Start();
        M.gold = 1000;
        Get<FactoryItem>(0).PurchasedFactory();
        Factory f = Get<Factory>(0);
        f.PurchasedItem(); f.PurchasedItem();
        M.space = 1; PlayerPrefs.SetInt("space", 1);   // as War.ChangeNorthPole does
        f.StartTrainingSpaceWeapon();
        f.StartTrainingSpaceWeapon();
        // StartTrainingSpaceWeapon is called twice, yet the two queued weapons are added once and
        // the saved queue is cleared.
        Assert.Equal((2, 0), (Pop[14], PlayerPrefs.GetInt("factoryWaiting0")));   // the queued two are credited once
        Assert.True(f.autoImage.activeSelf);
        Assert.False(f.trainingButton.interactable);
        Assert.False(f.weaponImage[0].gameObject.activeSelf);
        Assert.Equal(3, f.trainingPoint_Max);

        Get<FactoryAdd>(0).BuildAdditionalFactories();
        // The extra factory costs 200 gold (840 after the unlock and two weapons, down to 640) and
        // halves the interval from 3 s to 1.5 s.
        Assert.Equal((640, 1.5), (M.gold, f.trainingPoint_Max));
        Assert.Equal("1.5 초마다 생산", Get<FactoryAdd>(0).effectText.text);
        // 1.8 s covers one 1.5 s interval, so exactly one weapon is added.
        Engine.Run(1.8);
        Assert.Equal(3, Pop[14]);
        Assert.Equal("+ 1", f.numberText.text);

        Restart();   // not credited twice
        Assert.Equal(3, Pop[14]);
        Assert.True(Get<Factory>(0).autoImage.activeSelf);
    }
}
