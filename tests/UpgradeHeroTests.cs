/*
 * Covers gold and medal upgrades, the hero store and the achievement panel, each against a fresh
 * scene. Sum adds consecutive entries of an upgrade's cost array, and the tests index it by the
 * current level to price the ten- and twenty-level offers. Timed parts such as badges, skill
 * cooldowns and free refreshes are checked by running the engine or by moving their start times
 * back.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeHeroTests : GameTest
{
    /// <summary>
    /// Sum(cost, 3, 10) adds cost[3] through cost[12], the ten levels that follow level three.
    /// </summary>
    static double Sum(double[] cost, int from, int n) { double s = 0; for (int i = 0; i < n; i++) s += cost[from + i]; return s; }

    [Fact]
    public void UpgradesRaiseLevelsEffectsAndBadges()
    {
        Start();
        Main main = Get<Main>();
        NewIconHandle nih = Get<NewIconHandle>();
        main.gold = 9;
        Engine.Run(2.2);
        // Badges refresh on a timer, so the engine runs 2.2 s before the check.
        Assert.False(nih.newIconImage.gameObject.activeSelf);   // cheapest upgrade costs 10
        Assert.True(Get<NewIconHandle2>().newIconImage.gameObject.activeSelf);

        main.gold = 1e6;
        ItemUpgrade iu = Get<ItemUpgrade>(0);
        iu.PurchasedItem_Gold();
        iu.PurchasedItem_Gold();
        bool hiddenAfterTwo = !iu.purchasedButton10.gameObject.activeSelf;
        iu.PurchasedItem_Gold();
        Assert.True(iu.purchasedButton10.gameObject.activeSelf && iu.purchasedButton20.gameObject.activeSelf);
        iu.PurchasedItem_Gold10();
        // Three single levels plus ten make 13, and upgrade 0's effect reads 1.13, one percent per
        // level.
        Assert.Equal(" Lv. 13", iu.countText.text);
        Assert.Equal(1.13, Get<War>().itemEffect[0], 9);
        Assert.Equal(20, nih.minCost);

        Get<ItemUpgradeBarracks>(1).PurchasedItem_Gold();
        Assert.Equal(0.0025f, Get<Barracks>(2).rate);

        Get<Map>().region[0].independence = true;
        main.AutoGoldCalculator_Base();
        main.AutoGoldCalculator_SystemHero();
        double income = main.autoGold;
        main.medal = 5;
        SystemUpgrade su = Get<SystemUpgrade>(2);
        su.PurchasedItem_Medal();
        Assert.Equal(" + 10.00%", su.effectText.text);
        // One level of system upgrade 2, bought with the 5 medals, raises income by 10%; the
        // expected value uses the same float factor 1.1f.
        Assert.Equal(income * 1.1f, main.autoGold, 9);
        Assert.Equal(1, PlayerPrefs.GetInt("systemUpgradeCount2"));

        Engine.Run(2.1);
        // With 1e6 gold an upgrade is affordable again, so the next refresh shows the badge.
        Assert.True(nih.newIconImage.gameObject.activeSelf);
        Assert.True(hiddenAfterTwo, "the 10/20 offers show before three purchases");
    }

    [Fact]
    public void TenAndTwentyLevelOffers()
    {
        Start();
        Main main = Get<Main>();
        Calculator cal = Get<Calculator>();
        main.gold = 1e6;
        ItemUpgrade iu = Get<ItemUpgrade>(1);
        for (int i = 0; i < 3; i++) iu.PurchasedItem_Gold();
        // After three levels, both offers are priced from cost[3] onward.
        Assert.Equal(cal.ChangeNumber(Sum(iu.cost, 3, 10)), iu.costText10.text);
        Assert.Equal(cal.ChangeNumber(Sum(iu.cost, 3, 20)), iu.costText20.text);
        double gold = main.gold;
        iu.PurchasedItem_Gold20();
        Assert.Equal(23, iu.count);
        Assert.Equal(gold - Sum(iu.cost, 3, 20), main.gold, 6);

        // near the cap of 100 the twenty offer is priced 0 and refused; ten levels go up to 98
        PlayerPrefs.SetInt("itemUpgradeCount1", 85);
        Restart();
        main = Get<Main>();
        iu = Get<ItemUpgrade>(1);
        main.gold = 1e6;
        for (int i = 0; i < 3; i++) iu.PurchasedItem_Gold();
        // At level 88, twenty more would pass 100, so that offer shows 0 and its button is
        // disabled.
        Assert.Equal("0", iu.costText20.text);
        Assert.False(iu.purchasedButton20.interactable);
        iu.PurchasedItem_Gold20();
        Assert.Equal(88, iu.count);

        // Gold equal to the sum of cost[88] through cost[97] is enough, so an exact match is
        // accepted.
        main.gold = Sum(iu.cost, 88, 10);   // exactly the price: the purchase accepts it
        iu.PurchasedItem_Gold10();
        Assert.Equal(98, iu.count);
        Assert.Equal(0, main.gold, 6);
        // At 98, ten more would also pass 100, so that offer drops to 0 and is refused even with
        // 1e6 gold.
        Assert.Equal("0", iu.costText10.text);
        main.gold = 1e6;
        iu.PurchasedItem_Gold10();
        Assert.Equal(98, iu.count);
    }

    [Fact]
    public void HeroesAreBoughtEquippedAndUseSkills()
    {
        Start();
        Main main = Get<Main>();
        HeroStore hs = Get<HeroStore>();
        main.diamond = 100;
        main.medal = 1e4;
        hs.ClickRenewalFreeButton();
        Assert.Equal(2, PlayerPrefs.GetInt("renewalCount"));
        hs.ClickRenewalPaidButton();
        // A paid refresh costs one diamond.
        Assert.Equal(99, main.diamond);

        HeroItem item = Get<HeroItem>(0);
        int code = item.heroCode;
        Hero hero = hs.hero[code];
        // Shortened so the skill is ready again within the 2.3 s run below.
        hero.skillCoolTime[1] = 1;
        int price = (int)hero.heroDiaPrice;
        main.diamond = price - 1;
        item.PurchasedHero_Dia();
        hs.PurchasedHero();   // too poor: the hero is neither bought nor equipped
        Assert.Equal((0, -1), (hero.heroLevel, Get<EquipHero>(0).heroCode));
        main.diamond = 99;
        item.PurchasedHero_Dia();
        Assert.True(hs.purchasePopUp.activeSelf);
        hs.PurchasedHero();
        Assert.Equal(1, hero.heroLevel);
        Assert.Equal(99 - price, main.diamond);
        EquipHero slot = Get<EquipHero>(0);
        HeroSkill skill = Get<HeroSkill>(0);
        Assert.Equal(code, slot.heroCode);
        // Equipping grants 0.05 for each entry of heroAbilityCode, spread over the four stats.
        Assert.Equal(0.05 * hero.heroAbilityCode.Length, hs.attack + hs.training + hs.healing + hs.economy, 9);
        Assert.True(skill.heroSkill.activeSelf);
        Assert.False(skill.skillButton.interactable);

        Engine.Run(2.3);
        Assert.True(skill.skillButton.interactable);
        skill.skillType = 4;
        skill.StartSkill(); // no battle: ends at once
        skill.skillType = 2;
        skill.StartSkill();
        // Skill type 2 sets heroSkillEffect to 2 and disables its button while it runs.
        Assert.Equal(2, main.heroSkillEffect);
        Assert.True(skill.heroSkillOn.activeSelf);
        Assert.False(skill.skillButton.interactable);

        slot.UpdateUnequipInfo();
        // Unequipping resets the effect to 1, removes the stats and hides the skill panel.
        Assert.Equal(1, main.heroSkillEffect);
        Assert.Equal(0, hs.attack + hs.training + hs.healing + hs.economy, 9);
        Assert.False(skill.heroSkill.activeSelf);

        Get<OwnHero>(code).ClickOnButton();
        Assert.True(hs.equipHeroPopUp.activeSelf);
        // Equipping again goes through OwnHero's button and the confirm popup, which fills slot 0
        // once more.
        hs.EquipHeroConfirm();
        Assert.Equal(code, slot.heroCode);

        HeroItem item1 = Get<HeroItem>(1);
        Hero hero1 = hs.hero[item1.heroCode];
        int level = hero1.heroLevel;
        double medals = hero1.heroMedalPrice;
        item1.PurchasedHero_Medal();
        hs.PurchasedHero();
        Assert.Equal(level + 1, hero1.heroLevel);
        // Buying an owned hero with medals raises its level by one and spends heroMedalPrice.
        Assert.Equal(1e4 - medals, main.medal, 6);
    }

    [Fact]
    public void FreeRefreshesRechargeOnePer1800SecondsUpToThree()
    {
        Start();
        Main main = Get<Main>();
        HeroStore hs = Get<HeroStore>();
        int[] codes = Enumerable.Range(0, 3).Select(i => Get<HeroItem>(i).heroCode).ToArray();
        hs.renewalCount = 0;
        hs.ClickRenewalFreeButton();
        hs.ClickRenewalPaidButton();   // no diamonds
        // With a count of zero the free refresh is refused, and with no diamonds so is the paid
        // one, so the three offered heroes stay the same.
        Assert.Equal(0, hs.renewalCount);
        Assert.Equal(codes, Enumerable.Range(0, 3).Select(i => Get<HeroItem>(i).heroCode));

        hs.renewalStartTime = main.timeNow - 4000;
        hs.UpdateSellingHero();
        // 4000 s holds two 1800 s periods: the count goes from 0 to 2 and the start moves on 3600
        // s, leaving the clock 400 s into the third.
        Assert.Equal(2, hs.renewalCount);
        Assert.Equal(main.timeNow - 400, hs.renewalStartTime, 3);

        double start = hs.renewalStartTime;
        hs.ClickRenewalFreeButton();   // below three the clock keeps its start
        Assert.Equal(1, hs.renewalCount);
        Assert.Equal(start, hs.renewalStartTime);

        hs.renewalStartTime = main.timeNow - 100000;
        hs.UpdateSellingHero();
        Assert.Equal(3, hs.renewalCount);
        // 100000 s would cover many periods, but the count stops at 3 and the countdown shows
        // zero.
        Assert.EndsWith("00 : 00", hs.renewalTimeText.text);
    }

    [Fact]
    public void AchievementsPayReportAndOfferReview()
    {
        Start();
        Main main = Get<Main>();
        Achieve a = Get<Achieve>();
        for (int i = 0; i < 104; i++) Get<Map>().region[i].independence = true;
        a.training = 10;
        a.promotion = 5;
        a.firstPromotionFlag = true;
        a.independenceCity = 21;
        a.UpdateAchieve();
        Assert.True(a.achieveButton[1].interactable && a.achieveButton[6].interactable);
        a.EconomyAchieve();
        a.TrainingAchieve();
        a.PromotionAchieve();
        a.FirstPromotionAchieve();
        a.IndependenceCityAchieve();
        // Together the five claims pay 5 diamonds.
        Assert.Equal(5, main.diamond);
        a.FourthCityIndependence();
        Assert.Equal(1000, main.gold, 6);

        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // Six continent claims open the review prompt.
            for (int i = 0; i < 6; i++) a.ContinentAchieve();
            Assert.True(a.review.activeSelf);
            a.Review();
        }
        finally { Console.SetOut(stdout); }
        Assert.Equal(6, a.continentCount);
        Assert.Equal(a.continentText[6], a.achieveText[5].text);
        Assert.Contains("Google Play: achievement YOUR_ACHIEVEMENT_ID_D", log.ToString());
        Assert.Contains("OpenURL: market://details?id=com.Minono.Warrior", log.ToString());
        // Review adds one diamond (5 becomes 6) and stores Review = 1, so a seventh claim no
        // longer opens the prompt.
        Assert.Equal(6, main.diamond);
        Assert.Equal(1, PlayerPrefs.GetInt("Review"));
        a.ContinentAchieve();
        Assert.False(a.review.activeSelf);
    }
}
