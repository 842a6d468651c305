using System.Linq;
using UnityEngine;
using Xunit;

public class EconomyTests : GameTest
{
    static Main M => Get<Main>();
    /// <summary>
    /// Sums n entries of soldierPop starting at index from; for example, Pop(0, 4) is the total of
    /// indexes 0 to 3.
    /// </summary>
    static int Pop(int from, int n) => Get<SoldierAndWeapon>().soldierPop.Skip(from).Take(n).Sum();

    [Fact]
    public void StartShowsSavedGameAndIdleIncomeGrowsAndIsSaved()
    {
        Start();
        // Gold and medal are written as strings and diamond as an int; the PlayerPrefs stub
        // returns the default for a key read as another type, so each key must be written with the
        // type the game reads.
        PlayerPrefs.SetString("gold", "1500"); PlayerPrefs.SetString("medal", "20"); PlayerPrefs.SetInt("diamond", 7);
        PlayerPrefs.SetInt("soldierPop0", 3); PlayerPrefs.SetInt("independence0", 1); PlayerPrefs.DeleteKey("timeNow");
        Restart();
        Assert.Equal(new[] { "30", "1.5K", "20", "7" }, new[] { M.powerDisplay.text, M.goldDisplay.text, M.medalDisplay.text, M.diamondDisplay.text });
        Assert.Equal(10, M.autoGold);
        Assert.Equal("10/S", M.autoGoldDisplay.text);
        // Deleting timeNow above leaves no offline gain. The test expects 1500 + 10 = 1510 after
        // 1.2 s at 10/S, which is one whole-second payment and no share for the extra 0.2 s.
        Engine.Run(1.2);
        Assert.Equal(1510, M.gold);
        // Gold is expected in PlayerPrefs at once, as a string.
        Assert.Equal("1510", PlayerPrefs.GetString("gold"));
        Assert.Equal("1.5K", M.goldDisplay.text);
    }

    [Fact]
    public void IncomeRules()
    {
        // Offline income: saved 100 s ago, region 0 (economy 10) free.
        Start();
        // With the save 100 s old and economy 10, the offline income is 100 × 10 = 1000. The upper
        // bound of 1020 allows one or two more seconds of running.
        PlayerPrefs.SetInt("independence0", 1); PlayerPrefs.SetInt("timeNow", (int)M.timeNow - 100);
        Restart();
        Assert.InRange(M.gold, 1000, 1020);

        // Infrastructure slot 3 adds 40 %, the boss region of the claimed continents multiplies by 5.
        double e16 = M.map.region[16].economy, e95 = M.map.region[95].economy;
        M.map.region[16].independence = true; M.map.infrastructure[3] = true;
        M.continentAchieve = 1;
        M.AutoGoldCalculator_Base();
        // Region 0 gives 10 × 1.4 = 14, times 5 because continentAchieve 1 covers its continent.
        // Region 16 adds only its plain economy.
        Assert.Equal(14 * 5 + e16, M.autoGold_Base, 6);

        // System upgrades 2..6 feed the five economy multipliers.
        M.medal = 100;
        // Setting medal to 100 lets all five medal purchases go through; each purchase is expected
        // to raise one systemEconomy factor to 1.1.
        for (int i = 2; i <= 6; i++) Get<SystemUpgrade>(i).PurchasedItem_Medal();
        Assert.All(M.systemEconomy, f => Assert.Equal(1.1f, f));
        // The expected income is the base times 1.1 to the fifth power times heroEconomy, compared
        // to 6 decimals.
        Assert.Equal(M.autoGold_Base * 1.1f * 1.1f * 1.1f * 1.1f * 1.1f * M.heroEconomy, M.autoGold, 6);

        // Six continents claimed: regions 0..95 (continent 5 ends at 95) are all multiplied.
        M.map.region[95].independence = true;
        M.continentAchieve = 6;
        M.AutoGoldCalculator_Base();
        // Checked as a ratio equal to 1 to 9 digits, so float rounding in the sum of the three
        // regions does not fail the test.
        Assert.Equal(1, M.autoGold_Base / ((14 + e16 + e95) * 5), 9);
    }

    [Fact]
    public void RestartShowsThePlayedGame()
    {
        Start();
        M.gold = 5000; M.diamond = 50;
        Get<BarrackItem>(0).PurchasedBarracks();
        Barracks b = Get<Barracks>(0);
        b.trainingPoint = b.trainingPoint_Max; b.TrainingSoldier();
        M.map.region[0].independence = true; PlayerPrefs.SetInt("independence0", 1);
        M.AutoGoldCalculator_Base(); M.AutoGoldCalculator_SystemHero();
        // heroCode is read before the purchase; buying is expected to equip that same hero in slot
        // 0.
        int hero = Get<HeroItem>(0).heroCode;
        Get<HeroItem>(0).PurchasedHero_Dia(); Get<HeroStore>().PurchasedHero();
        Assert.Equal(hero, Get<EquipHero>(0).heroCode);
        // 첫 대륙을 되찾아 대륙 보너스와 수입 업적을 받는다
        for (int i = 0; i < 16; i++) { M.map.region[i].independence = true; PlayerPrefs.SetInt("independence" + i, 1); }
        Achieve a = Get<Achieve>();
        a.ContinentAchieve();
        // Ten calls are expected to stop at economyCount 4, so calls beyond the tiers already
        // reached grant nothing.
        for (int i = 0; i < 10; i++) a.EconomyAchieve();
        Assert.Equal((1, 4), (M.continentAchieve, a.economyCount));
        Engine.Run(1.1);
        double gold = M.gold, autoGold = M.autoGold; int diamond = M.diamond, pop = Pop(0, 4);

        Restart();
        // The reloaded gold may exceed the saved value by at most three seconds of income, which
        // covers the time around the reload.
        Assert.InRange(M.gold, gold, gold + 3 * autoGold);
        Assert.Equal(M.calculator.ChangeNumber(M.gold), M.goldDisplay.text);
        Assert.Equal(diamond.ToString(), M.diamondDisplay.text);
        Assert.Equal(" Lv. 1", Get<BarrackItem>(0).countText.text);
        Assert.True(Get<Barracks>(0).gameObject.activeSelf);
        Assert.Equal(pop, Pop(0, 4));
        Assert.True(M.map.region[0].independence);
        Assert.Equal(autoGold, M.autoGold, 6);
        Assert.Equal(hero, Get<EquipHero>(0).heroCode);
        Assert.Equal(1, Get<HeroStore>().hero[hero].heroLevel);
        a = Get<Achieve>();
        // The achievement counters are expected to come back from the save; the further
        // EconomyAchieve call must pay no diamonds twice.
        Assert.Equal((1, 1, 4), (M.continentAchieve, a.continentCount, a.economyCount));
        a.EconomyAchieve();
        Assert.Equal(diamond, M.diamond);
    }

    [Fact]
    public void BarracksAreBoughtAndTrainByThemselvesAndFasterWithTaps()
    {
        Start();
        M.gold = 100;
        BarrackItem item = Get<BarrackItem>(0);
        item.PurchasedBarracks(); item.PurchasedBarracks();
        // Two purchases from 100 gold leave 40, so 60 was spent, and the next level is shown as
        // costing 80.
        Assert.Equal(40, M.gold);
        Assert.Equal((" Lv. 2", "80"), (item.countText.text, item.costText.text));
        Assert.Equal(2, PlayerPrefs.GetInt("barrackItemCount0"));
        Assert.True(Get<Barracks>(0).gameObject.activeSelf);
        // Each tap is followed by a frame. Sixteen of them are expected to train 2 soldiers and
        // show "+ 2"; another 1.8 s of idle training brings the total to 4.
        for (int i = 0; i < 16; i++) { Scene.Tap(); Engine.Frame(); }
        Assert.Equal(2, Pop(0, 4));
        Assert.Equal("+ 2", Get<Barracks>(0).numberText.text);
        Engine.Run(1.8);
        Assert.Equal(4, Pop(0, 4));
    }

    [Fact]
    public void BarracksRankOddsAndLevelCap()
    {
        Start();
        M.gold = 1e6;
        ItemUpgradeBarracks odds = Get<ItemUpgradeBarracks>(1);
        odds.PurchasedItem_Gold(); odds.PurchasedItem_Gold();
        // Two odds upgrades are expected to double every barracks' baseRate.
        Assert.All(M.bar, b => Assert.Equal(b.baseRate * 2, b.rate));

        // rate 0.5: ranks 3 and 2 only (barracks 0); rate 1: always the best rank of barracks 2.
        foreach (Barracks b in M.bar) b.rate = b.barrackType == 2 ? 1f : 0.5f;
        // Twelve more purchases reach the level cap, which shows as MAX.
        for (int i = 0; i < 12; i++) Get<BarrackItem>(0).PurchasedBarracks();
        Get<BarrackItem>(2).PurchasedBarracks();
        Assert.Equal("MAX", Get<BarrackItem>(0).costText.text);
        // The button is expected to be disabled only after a frame runs, not at the moment of
        // purchase.
        Engine.Run(0.05);
        Assert.False(Get<BarrackItem>(0).purchasedButton.interactable);
        int[] pop = Get<SoldierAndWeapon>().soldierPop;
        for (int i = 0; i < 30; i++)
            foreach (Barracks b in new[] { M.bar[0], M.bar[2] }) { b.trainingPoint = b.trainingPoint_Max; b.TrainingSoldier(); }
        // After 30 full trainings each, barracks 0 at rate 0.5 is expected to fill only indexes 2
        // and 3. Barracks 2 at rate 1 is expected to fill only index 10, once per training.
        Assert.Equal(0, pop[0] + pop[1]);
        Assert.True(pop[2] > 0 && pop[3] > 0);
        Assert.Equal(0, pop[8] + pop[9]);
        Assert.True(pop[10] >= 30);
    }

    [Fact]
    public void PremiumBuffIsBoughtWithDiamondsAndResumedAfterRestart()
    {
        Start();
        M.diamond = 10;
        M.map.region[0].independence = true; M.AutoGoldCalculator_Base(); M.AutoGoldCalculator_SystemHero();
        Get<PremiumItem>(1).StartSkill();
        // The buff costs 5 of the 10 diamonds, and both the diamonds and the buff count are saved
        // at once.
        Assert.Equal(5, PlayerPrefs.GetInt("diamond"));
        Assert.Equal(1, PlayerPrefs.GetInt("premiumItemCount1"));
        Assert.True(Get<PremiumItem>(1).buffImage.activeSelf);
        // Region 0's income of 10 doubles to 20 while buff 1 runs.
        Assert.Equal(20, M.autoGold);
        Restart();
        Assert.Equal(1, Get<PremiumItem>(1).count);
        Assert.True(Get<PremiumItem>(1).buffImage.activeSelf);
        Assert.Equal(2, M.heroSkillEffect);
        Assert.Equal("5", M.diamondDisplay.text);
    }

    [Fact]
    public void PremiumBuffsStackAndRunOutPeriodByPeriod()
    {
        Start();
        M.diamond = 10;
        PremiumItem p = Get<PremiumItem>(0);
        p.StartSkill(); p.StartSkill(); p.StartSkill();   // the third is refused: no diamonds left
        // Two buffs at 5 diamonds each use up all 10 diamonds.
        Assert.Equal((2, 0), (p.count, M.diamond));
        Assert.Equal(0.5f, Get<Barracks>(0).heroSkillEffect);   // one running buff, not two
        Assert.Equal(0.5f, Get<FactoryAdd>(0).heroSkillEffect);

        // Offline for longer than one period: the restart uses it up, the second keeps running.
        PlayerPrefs.SetInt("premiumItemStartBuffTime0", (int)M.timeNow - 25);
        Restart();
        p = Get<PremiumItem>(0);
        Assert.Equal(1, p.count);
        Assert.True(p.buffImage.activeSelf);
        // The running buff halves the training cap: 1.5 × 0.5 = 0.75.
        Assert.Equal(0.75f, Get<Barracks>(0).trainingPoint_Max);

        // Moving the start 21 s further back puts the second period past its end, so the run below
        // finishes it.
        p.startBuffTime -= 21;
        Engine.Run(2.1);   // one tick ends the period, the next undoes the effect
        Assert.Equal(0, PlayerPrefs.GetInt("premiumItemCount0"));
        Assert.False(p.buffImage.activeSelf);
        Assert.Equal(1.5f, Get<Barracks>(0).trainingPoint_Max);
    }
}
