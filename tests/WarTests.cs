/*
 * Covers the war map: continent choice and locks, expected outcomes, running and ending battles,
 * survivors and promotions, the move to space and back, infrastructure, story, exit and the
 * parade. The helpers write state straight into the scene: Army sets a soldier count and calls
 * DisplaySoldier so power is recomputed, Free marks regions independent, and Continent turns the
 * toggle on before clicking it. Button b on continent c selects region c*16+b, and from continent
 * 7 onward the result shifts down by 8, as regions 18, 35, 68, 102 and 119 show.
 */
using System;
using UnityEngine;
using Xunit;

public class WarTests : GameTest
{
    static Main M => Get<Main>();
    static War W => Get<War>();
    static Map Mp => Get<Map>();
    static SoldierAndWeapon Saw => Get<SoldierAndWeapon>();

    static void Army(int type, int n) { Saw.soldierPop[type] = n; M.DisplaySoldier(); }
    static void Free(int from, int to) { for (int i = from; i <= to; i++) Mp.region[i].independence = true; }
    /// <summary>
    /// ClickContinentToggle acts only when the toggle is on, so isOn is set first.
    /// </summary>
    static void Continent(int c) { Get<ContinentToggle>(c).continentToggle.isOn = true; Get<ContinentToggle>(c).ClickContinentToggle(); }
    static bool Locked => Mp.lockImage.gameObject.activeSelf;

    [Fact]
    public void MapPicksContinentAndShowsExpectedOutcome()
    {
        Start();
        Army(0, 4);
        Get<WarButton>(0).SelectCity();
        Assert.True(Mp.regionInformation.activeSelf);
        Assert.Equal("Victory", W.deciderText.text);
        Assert.Equal("10", Mp.economyText.text);
        // Four type 0 soldiers beat region 0, whose listed economy and power are 10 and 20.
        Assert.Equal("20", Mp.selectCityPowText.text);
        Get<WarButton>(15).SelectCity();
        Assert.Equal("Defeat", W.deciderText.text);

        Get<ContinentToggle>(1).ClickContinentToggle(); // toggle off: nothing changes
        Assert.Equal(0, Mp.continent);
        Continent(1);
        Assert.True(Locked);
        Get<WarButton>(2).SelectCity();
        // Continent 1, button 2 selects region 16 + 2 = 18.
        Assert.Equal(Get<Calculator>().ChangeNumber(Mp.region[18].economy), Mp.economyText.text);
    }

    [Fact]
    public void ContinentLocksWaitForTheWholePreviousContinent()
    {
        Start();
        Free(0, 14);
        Continent(1);
        Assert.True(Locked);
        Free(15, 15);
        Continent(1);
        // Continent 1 unlocks only once all of 0-15 are free; 0-14 alone leave it locked.
        Assert.False(Locked);
        Continent(7); // looks only at 96-103
        Assert.True(Locked);
        Free(96, 103);
        Continent(7);
        Assert.False(Locked);
        Continent(8); // looks at 104-119
        Free(104, 118);
        Continent(8);
        // With 104-118 free and 119 still held, continent 8 stays locked.
        Assert.True(Locked);
        Free(119, 119);
        Continent(8);
        Assert.False(Locked);
        Get<WarButton>(0).SelectCity(); // space maps shift regions down by 8: 8*16+0-8
        Assert.Equal(Get<Calculator>().ChangeNumber(Mp.region[120].economy), Mp.economyText.text);
        Assert.False(Mp.selectCityFlag.gameObject.activeSelf);
    }

    [Fact]
    public void WarRunsToItsEndAndFreesTheRegion()
    {
        Start();
        Army(0, 4);
        Get<WarButton>(0).SelectCity();
        W.StartWar();
        // StartWar moves the four soldiers into popBefore and empties the live count.
        Assert.Equal(4, W.popBefore[0]);
        Assert.Equal(0, Saw.soldierPop[0]);
        Assert.True(W.duringTheWar.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("warOver"));
        Assert.Equal(4, PlayerPrefs.GetInt("popBefore0"));
        WarScene ws = Get<WarScene>();
        ws.StartWar();
        Assert.True(ws.warCanvas.activeSelf);
        Assert.Equal(1f, ws.warProgress.value); // the defender is already beaten

        Engine.Run(3.2); // Main's timer ends it; WarScene shows the result
        Assert.Equal(0, W.warOver);
        Assert.False(W.duringTheWar.activeSelf);
        Assert.True(W.result.activeSelf);
        Assert.Equal("Victory", W.victoryText.text);
        // Victory frees region 0, saves that, and returns all four soldiers.
        Assert.True(Mp.region[0].independence);
        Assert.Equal(1, PlayerPrefs.GetInt("independence0"));
        Assert.Equal(4, Saw.soldierPop[0]);
        Assert.Equal("4", W.afterPop[0].text);
        Assert.True(ws.resultButton.activeSelf);
        Assert.Equal("Victory", ws.resultText.text);

        // a lost battle on the second continent: the first band's background, a beaten side's
        // power stops at 0, and no freed city is counted
        Free(1, 15);
        // Freeing 1-15 unlocks continent 1, whose button 0 is region 16.
        Continent(1);
        Get<WarButton>(0).SelectCity();
        W.StartWar();
        ws.StartWar();
        Assert.Same(ws.bg[0], ws.background.sprite);
        // Runs until attacker power reaches -5 or lower, so the text must show a negative value as
        // 0.
        for (int i = 0; i < 100 && W.attackerPow > -5; i++) Engine.Run(0.1);
        Assert.Equal("0", ws.attackerAdjPowText.text);
        // Then waits until the war flag leaves 1.
        for (int i = 0; i < 100 && W.warOver == 1; i++) Engine.Run(0.1);
        Assert.Equal("Defeat", W.victoryText.text);
        Assert.False(Mp.region[16].independence);
        Assert.Equal(1, Get<Achieve>().independenceCity);
    }

    [Fact]
    public void DiamondsEndALongWarUpgradedByItem7()
    {
        Start();
        Army(0, 10000);
        Continent(4);
        Get<WarButton>(4).SelectCity(); // region 68
        // 3.24 becomes 3.56 after one level of system upgrade 7, a tenth more (3.24 × 1.1 =
        // 3.564).
        Assert.Equal("3.24", W.technicalPowerText.text);
        M.medal = 100;
        Get<SystemUpgrade>(7).PurchasedItem_Medal();
        Get<WarButton>(4).SelectCity();
        Assert.Equal("3.56", W.technicalPowerText.text);
        W.StartWar();
        Assert.True(M.leftTime > 300);
        // The diamond price is the number of whole 300 s blocks plus one: a leftTime of 650 gives
        // 650/300 + 1 = 3.
        int cost = M.leftTime / 300 + 1;
        Assert.Equal(cost.ToString(), Mp.costText.text);

        M.diamond = cost - 1;
        Mp.ImmediatelyEndWar();
        // One diamond short, the war goes on and nothing is spent.
        Assert.Equal(1, W.warOver);
        Assert.Equal(cost - 1, M.diamond);
        M.diamond = 10;
        Mp.ImmediatelyEndWar();
        Assert.Equal(0, W.warOver);
        Assert.Equal(10 - cost, M.diamond);
        Assert.Equal(10 - cost, PlayerPrefs.GetInt("diamond"));
    }

    [Fact]
    public void NorthPoleOpensSpaceAndRebirthReturns()
    {
        Start();
        Free(96, 101);
        Get<Story>().storyCount = 6;
        Continent(6);
        foreach (int slot in new[] { 6, 7 }) // 102 first: space waits for 103
        {
            Assert.Equal(0, M.space);
            Army(20, 100000);
            Get<WarButton>(slot).SelectCity();
            W.StartWar();
            // Survive settles the battle directly, without running the engine.
            W.Survive();
        }
        Assert.True(Mp.region[102].independence && Mp.region[103].independence);
        Assert.Equal(1, M.space);
        Assert.Equal(7, Get<Story>().storyCount); // freeing 103 played the ending

        Free(104, 118);
        Continent(7);
        Get<WarButton>(15).SelectCity(); // region 119 frees the last of 104-119
        W.StartWar();
        W.Survive();
        // Freeing 119 completes 104-119 and shows the go-to-space button.
        Assert.True(W.goSpace.activeSelf);
        ChangeResource cr = Get<ChangeResource>();
        cr.ChangeSpace();
        Assert.Equal(2, M.space);
        // ChangeSpace moves to space stage 2 and continent 8, and hides continent 0's toggle.
        Assert.Equal(8, Mp.continent);
        Assert.True(cr.mapContinentToggle[8].isOn);
        Assert.False(cr.mapContinentToggle[0].gameObject.activeSelf);
        Restart();
        Assert.Equal(2, Get<Main>().space);
        // Rebirth after a restart returns space to 0, saves it and hides continent 8 again.
        Get<ChangeResource>().ChangeRebirth();
        Assert.Equal(0, Get<Main>().space);
        Assert.Equal(0, PlayerPrefs.GetInt("space"));
        Assert.False(Get<ChangeResource>().mapContinentToggle[8].gameObject.activeSelf);
    }

    [Fact]
    public void BattleIsWonLostOrNudgedOffATie()
    {
        Start();
        Army(0, 1); // P = 10
        Get<WarButton>(0).SelectCity();
        // One type 0 soldier gives power 10, and pr is that power scaled by the attacker ratio.
        double pr = 10 * W.adjustedAttackerRatio;
        Assert.True(W.victory);
        Mp.region[0].enemyDefensivePow = pr; // exact tie
        W.Expect();
        Assert.True(W.victory);
        // On an exact tie, Expect divides its working copy of the defence by 1.001 so the attacker
        // wins, while the region keeps pr.
        Assert.Equal(pr / 1.001, W.enemyDefensivePow, 6);
        Assert.Equal(pr, Mp.region[0].enemyDefensivePow);
        Mp.region[0].enemyDefensivePow = pr * 1.001;
        W.Expect();
        // A defence 0.1% above pr is a defeat.
        Assert.False(W.victory);
        Assert.Equal("Defeat", W.deciderText.text);
    }

    [Fact]
    public void SurvivorsFollowTheCurvesAndPromote()
    {
        // 30 each of types 12, 13, 14, 17 against region 35: ~91% survive, deaths promote.
        Start();
        foreach (int t in new[] { 12, 13, 14, 17 }) Army(t, 30);
        Continent(2);
        Get<WarButton>(3).SelectCity();
        W.StartWar();
        W.Survive();
        double e = Mp.region[35].enemyDefensivePow / W.adjustedAttackerRatio;
        // The attacker power left follows sqrt(18000² − e²), with e the region's defence divided
        // by the attacker ratio.
        Assert.Equal(Math.Sqrt(18000.0 * 18000 - e * e), W.attackerPow, 3);
        // [12..18] covers types 12 through 17.
        Assert.Equal(new[] { 2, 3, 2, 0, 0, 3 }, W.popDeath[12..18]);
        Assert.Equal(new[] { 0, 2, 0, 3, 0, 0, 0, 3, 0 }, W.popUpgrade[12..]); // 13->15, 17->19, 14 never
        Assert.Equal(new[] { 26, 26, 28, 3, 0, 24, 0, 3 }, Saw.soldierPop[12..20]);
        // The four Result methods refill afterPop in turn with the counts before, the deaths, the
        // promotions and the counts after.
        W.ResultBefore(); Assert.Equal("30", W.afterPop[12].text);
        W.ResultDeath(); Assert.Equal("2", W.afterPop[12].text);
        W.ResultUpgrade(); Assert.Equal("2", W.afterPop[13].text);
        W.ResultAfter(); Assert.Equal("26", W.afterPop[12].text);

        // 10 each against region 30: ~64% survive, a third of survivors promote.
        Start();
        foreach (int t in new[] { 12, 13, 14, 17 }) Army(t, 10);
        Continent(1);
        Get<WarButton>(14).SelectCity();
        W.StartWar();
        W.Survive();
        Assert.Equal(new[] { 0, 2, 0, 2, 0, 0, 0, 2, 0 }, W.popUpgrade[12..]);
        Assert.Equal(new[] { 5, 6, 6, 2, 0, 5, 0, 2 }, Saw.soldierPop[12..20]);
    }

    [Fact]
    public void InfrastructureBuildsOneByOneOrAllAtOnce()
    {
        Start();
        Free(0, 3); Free(215, 215);
        Build b = Get<Build>();
        b.AddInfrastructure();
        // Five regions are free, but AddInfrastructure lists at most four, and 215 is left out.
        Assert.Equal(4, b.x); // at most four listed
        Assert.False(Array.Exists(b.inf, i => i.region == 215));
        M.gold = 1e60;
        Infrastructure inf = Get<Infrastructure>(0);
        Assert.Equal(0, inf.region);
        inf.PurchasedInfra_0();
        // The first building of region 0 adds 1 to base income, and all-in-one brings it to 10.
        Assert.Equal(1, M.autoGold_Base, 6);
        Assert.True(Mp.infrastructure[0]);
        Assert.False(inf.purchasedButton[0].interactable);
        Assert.Equal(1, PlayerPrefs.GetInt("infrastructure0"));
        inf.PurchasedAllInOne();
        Assert.Equal(10, M.autoGold_Base, 6);
        Assert.Equal(1e60 - 500, M.gold);
        Assert.Equal(215, Get<Infrastructure>(3).region); // region 0 done, 215 moves up
        Get<Infrastructure>(3).PurchasedAllInOne();
        // The flag index for region 215 here is 215*4 + 3 = 863.
        Assert.True(Mp.infrastructure[863]);
        Assert.Equal(1, PlayerPrefs.GetInt("infrastructure863"));
        // Finishing region 215 removes its row from the list.
        Assert.False(b.infrastructure[3].activeSelf);
    }

    [Fact]
    public void StoryEndingSeason2AndTutorial()
    {
        Start();
        Story s = Get<Story>();
        Assert.True(s.story_obj.activeSelf); // a new game opens with Story0
        s.Story6(); // too early: nothing
        // Story6 is refused before five chapters have played, so storyCount stays 1.
        Assert.Equal(1, s.storyCount);
        s.Story1(); s.Story2(); s.Story3(); s.Story4(); s.Story5();
        Assert.Equal(6, PlayerPrefs.GetInt("storyCount"));
        Assert.True(s.speechBubble[5].activeSelf && !s.speechBubble[4].activeSelf);
        s.Story6();
        Assert.Equal(7, s.storyCount);
        Assert.True(s.speechBubble[6].activeSelf);
        s.Story7(); s.Story8(); s.Story9();
        Assert.True(s.speechBubble[9].activeSelf && !s.speechBubble[8].activeSelf);
        s.Story10();
        Assert.False(s.story_obj.activeSelf || s.speechBubble[9].activeSelf);
        // Calling season 2 chapter 7 twice advances storyCount only once, to 8.
        s.CallSeason2Story(7); s.CallSeason2Story(7);
        Assert.Equal("Season 2 - 1", s.Season2StoryText.text);
        Assert.Equal(8, PlayerPrefs.GetInt("storyCount"));

        Tutorial tu = Get<Tutorial>();
        tu.gameObject.SetActive(true);
        Assert.Equal("Open the army panel", tu.tutorial1Text.text);
        Assert.True(tu.tutorial.activeSelf && Get<ETCCanvas>().gameObject.activeSelf);
        // The tutorial steps grant four type 0 soldiers, which show after DisplaySoldier.
        tu.Tutorial1_2(); tu.Tutorial1_3(); tu.tutorial1_4();
        M.DisplaySoldier();
        Assert.Equal(4, Saw.soldierPop[0]);
    }

    [Fact]
    public void EscapeOpensExitAndQuitEnds()
    {
        Start();
        ETCCanvas etc = Get<ETCCanvas>();
        Input.PressKey(KeyCode.Escape);
        // One frame lets the key press be read.
        Engine.Frame();
        Assert.True(etc.gameObject.activeSelf && M.exit.activeSelf);
        etc.CloseEtc();
        Assert.False(etc.gameObject.activeSelf || M.exit.activeSelf);
        Get<Tutorial>().gameObject.SetActive(true);
        // Activating the tutorial also opens ETCCanvas, but not the exit dialog.
        Assert.True(etc.gameObject.activeSelf && !M.exit.activeSelf);
        M.Quit();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ParadeMarchesBestRanksAndGridsFold()
    {
        Start();
        foreach (int t in new[] { 1, 5, 6, 9, 14, 18 }) Saw.soldierPop[t] = 2;
        MovingArea ma = Get<MovingArea>();
        // DeleteSoldier clears the parade before SelectSoldier picks three marchers, the highest
        // rank of each group.
        ma.DeleteSoldier();
        ma.SelectSoldier();
        Assert.Equal(3, ma.x);
        int[] ranks = { 9, 6, 1 }; // 14 and 18 never march; one per group
        for (int i = 0; i < 3; i++) Assert.Same(Get<WarScene>().grade[ranks[i]], ma.grade[i].sprite);
        Vector3 p = Get<SoldierMoving>(0).transform.localPosition;
        Engine.Run(1.5);
        Vector3 q = Get<SoldierMoving>(0).transform.localPosition;
        // After 1.5 s the first marcher has moved more than one unit, counting x and y together.
        Assert.True(Math.Abs(q.x - p.x) + Math.Abs(q.y - p.y) > 1);

        Build b = Get<Build>();
        Fold(Saw.ClickForStretch, Saw.soldierGrid, Saw);
        Fold(Saw.ClickForStretch2, Saw.weaponGrid, Saw);
        Fold(b.ClickForStretch, b.buildingGrid, b);
        Fold(b.ClickForStretch2, b.infraGrid, b);
    }

    /// <summary>
    /// Each click toggles the grid and moves the panel's bottom edge by the grid's height, and a
    /// second click restores both.
    /// </summary>
    static void Fold(Action click, GameObject grid, MonoBehaviour panel)
    {
        RectTransform rt = panel.GetComponent<RectTransform>();
        float y = rt.offsetMin.y;
        Assert.True(grid.activeSelf);
        click();
        Assert.False(grid.activeSelf);
        Assert.Equal(y + 100, rt.offsetMin.y); // the grid's 100 height
        click();
        Assert.True(grid.activeSelf);
        Assert.Equal(y, rt.offsetMin.y);
    }
}
