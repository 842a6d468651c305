/*
 * Covers the game's outside services: options and share links, the diamond store, cloud save and
 * load, offer walls with their permission step, and the promoted-game panel. Platform calls print
 * a line to the console, so Output captures what an action printed and the assertions search that
 * text. Save builds cloud saves as space-separated strings in two fixed lengths. The promoted-game
 * test serves the scene from a local HttpListener on a free port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : GameTest
{
    static string Output(Action action)
    {
        // Console.Out is restored in finally, so an action that throws cannot leave later code
        // writing into this buffer.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(stdout); }
        return log.ToString();
    }

    static string[] Save(int size)
    {
        // Fills every field with "0". A size of 643 selects the older layout and any other size
        // the newer one, whose fixed fields sit at other offsets (18 against 21, 631 against
        // 1204).
        string[] v = Enumerable.Repeat("0", size).ToArray();
        for (int i = 0; i < 4; i++) v[(size == 643 ? 18 : 21) + i] = "-1";
        v[size == 643 ? 631 : 1204] = "3";
        return v;
    }

    [Fact]
    public void OptionsSoundShareAndPages()
    {
        Start();
        Option o = Get<Option>();
        o.SoundOnOff();
        // The first toggle mutes both music sources and the second brings BGM2 back to 1. The
        // third mutes again, so the muted state is what Restart reads.
        Assert.Equal(0, Get<Main>().BGM1.volume + Get<Main>().BGM2.volume);
        Assert.Same(o.soundOff, o.sound.sprite);
        o.SoundOnOff();
        Assert.Equal(1, Get<Main>().BGM2.volume);
        o.SoundOnOff();
        o.FaceBookLink();
        // The share link pays 3 diamonds and hides its button, and both results survive Restart.
        Assert.Equal(3, Get<Main>().diamond);
        Assert.False(o.facebookButton.activeSelf);

        Restart();
        Assert.Equal(0, Get<Main>().BGM1.volume);
        Assert.Equal(3, Get<Main>().diamond);
        Assert.False(Get<Option>().facebookButton.activeSelf);
        // Captured under en-US before the ko-KR start, so the later check on en still sees the
        // English page.
        string en = Output(() => { Get<Option>().Review(); Get<Option>().Community(); });
        Assert.Contains("OpenURL: market://details?id=", en);
        Start("ko-KR");
        Assert.Contains("OpenURL: http://community.studio-page.example/ko", Output(Get<Option>().Community));
        Assert.Contains("https://www.studio-page.example/global/", en);
    }

    [Fact]
    public void DiamondStoreAnswersUnpaid()
    {
        Start();
        // The four store buttons and restore only print unpaid results, so diamonds stay 0 until
        // ProcessPurchase reports a paid product.
        string log = Output(() => { for (int i = 0; i < 4; i++) Get<Purchase>(i).IAPPurchase(); Get<ASInAppPurchase>().restorePurchases(); });
        Assert.Contains("Store: purchase of liushi was not paid", log);
        Assert.Equal(0, Get<Main>().diamond);
        // A paid "liushi" product credits 60 diamonds and saves them.
        Get<ASInAppPurchase>().ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("liushi", ProductType.Consumable))));
        Assert.Equal(60, Get<Main>().diamond);
        Assert.Equal(60, PlayerPrefs.GetInt("diamond"));
    }

    [Fact]
    public void CloudSignInSaveAndLoadRoundTrip()
    {
        Start();
        androidPluginManager apm = Get<androidPluginManager>();
        // The first LoginButton call leaves the user signed out, and the second signs in.
        apm.LoginButton();
        Assert.False(Social.localUser.authenticated);
        apm.LoginButton();
        Assert.True(Social.localUser.authenticated);

        Main main = Get<Main>();
        main.gold = 1234;
        // One level of upgrade 0 costs 10, so 1234 becomes 1224 before the save.
        Get<ItemUpgrade>(0).PurchasedItem_Gold();
        apm.GameDataSave();
        Assert.Equal("Save Success", apm.saveLoadText.text);

        main.gold = 100;
        // After the save, gold falls to 90 and the count rises to 2, so the load has to bring back
        // 1224 and 1.
        Get<ItemUpgrade>(0).PurchasedItem_Gold();
        apm.GameDataLoad();
        Engine.Run(0.1);
        Assert.Equal("Load Success", apm.saveLoadText.text);
        Assert.Equal(1224, main.gold);
        Assert.Equal(1, Get<ItemUpgrade>(0).count);
        Assert.Equal(1, PlayerPrefs.GetInt("itemUpgradeCount0"));

        // the service fails to open the save (sign-in still pending): the game says so and goes on
        var timeout = GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus.TimeoutError;
        apm.okButton.gameObject.SetActive(false);
        double t = main.timeNow;
        main.StopDisplay();   // as GameDataLoad does before opening
        apm.SavedGameOpened(timeout, null);
        Assert.Equal("Load Fail", apm.saveLoadText.text);
        Assert.True(apm.okButton.gameObject.activeSelf);
        Engine.Run(1.2);
        // The clock stopped by StopDisplay runs again after a failed open.
        Assert.True(main.timeNow > t);
        apm.GameDataSave();
        // The same status after GameDataSave reports Save Fail, so the message follows whichever
        // request was made last.
        apm.SavedGameOpened(timeout, null);
        Assert.Equal("Save Fail", apm.saveLoadText.text);
    }

    [Fact]
    public void CloudLoadReadsBothFormatsAndRejectsBadOnes()
    {
        Start();
        androidPluginManager apm = Get<androidPluginManager>();
        Main main = Get<Main>();
        string[] v = Save(1217);
        // In the newer layout, index 27 feeds ItemUpgrade 0's count and 1211-1213 hold gold,
        // medals and diamonds.
        v[27] = "4"; v[1211] = "777"; v[1212] = "12.5"; v[1213] = "9";
        apm.CloudLoad(string.Join(" ", v));
        Assert.Equal("Load Success", apm.saveLoadText.text);
        Assert.Equal(new double[] { 777, 12.5, 9, 4 }, new double[] { main.gold, main.medal, main.diamond, Get<ItemUpgrade>(0).count });

        main.medal = 100;
        Get<SystemUpgrade>(6).PurchasedItem_Medal();
        v = Save(643);
        // The older layout keeps the same values at 24 and 638-640.
        v[24] = "5"; v[638] = "555"; v[639] = "42"; v[640] = "7";
        apm.CloudLoad(string.Join(" ", v));
        Assert.Equal(new double[] { 555, 42, 7, 5 }, new double[] { main.gold, main.medal, main.diamond, Get<ItemUpgrade>(0).count });
        int system6 = Get<SystemUpgrade>(6).count;   // the older format has no upgrades 6 and 7

        // Three fields match neither length, so the load fails and the earlier values stay.
        apm.CloudLoad("1 2 3");
        Assert.Equal("Load Fail", apm.saveLoadText.text);
        Assert.Equal(555, main.gold);
        Assert.Equal(0, system6);
    }

    [Fact]
    public void FreeDiamondsOfferWallsAndPermissions()
    {
        Start();
        // Under en-US the offer wall opens at once, with no permission step.
        Assert.Contains("Tapjoy: offer wall opened", Output(Get<Main>().NextApps));

        // a refused needed permission quits (runs first: granted permissions stay granted)
        Start("ko-KR");
        AndroidPermission.Refused.Add("android.permission.READ_PHONE_STATE");
        try
        {
            // With the permission refused, hiding the popup asks for it and the refusal ends in a
            // quit request.
            Get<Main>().NextApps();
            Get<PermissionPopup>().Hide();
            Assert.True(Engine.QuitRequested);
        }
        finally { AndroidPermission.Refused.Clear(); }

        Start("ko-KR");
        Assert.False(Get<PermissionPopup>().gameObject.activeSelf);
        // In ko-KR the first call only shows the permission popup; the system dialog appears when
        // the popup is hidden.
        Assert.DoesNotContain("Permission dialog", Output(Get<Main>().NextApps));
        Assert.True(Get<PermissionPopup>().gameObject.activeSelf);
        Assert.Contains("Permission dialog: android.permission.READ_PHONE_STATE", Output(Get<PermissionPopup>().Hide));
        Assert.False(Get<PermissionPopup>().gameObject.activeSelf);
        Assert.False(Engine.QuitRequested);
        // Once the permission is granted, the next call opens the other offer wall.
        Assert.Contains("Nas: offer wall opened", Output(Get<Main>().NextApps));
    }

    [Fact]
    public void PromotedGameComesFromTheServerWithItsIcon()
    {
        Start();
        // Reads Engine's private static object list by reflection, because the icon can only be
        // found by its name and parent.
        var objects = (List<GameObject>)typeof(Engine).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Func<bool> icon = () => objects.Any(o => o.name.StartsWith("AppIcon1") && o.transform.parent == Get<BundleLoad>().transform);
        // Binding to port 0 lets the OS choose a free port, and the listener is stopped at once so
        // HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add(address);
        http.Start();
        System.Threading.Tasks.Task.Run(() =>
        {
            // Each loop pass closes the response it wrote. GetContext throws once http.Close runs,
            // and that ends the task.
            for (HttpListenerContext c; http.IsListening; c.Response.Close())
            {
                try { c = http.GetContext(); } catch { return; }
                // /Warrior.php answers with the game's name and link as JSON; every other path,
                // the icon bundle included, gets the bytes of "bundle".
                bool json = c.Request.Url.AbsolutePath == "/Warrior.php";
                byte[] body = Encoding.UTF8.GetBytes(json ? "{\"GameName\": \"Tiny Fleet\", \"GameLink\": \"details?id=com.example.fleet\"}" : "bundle");
                c.Response.OutputStream.Write(body, 0, body.Length);
            }
        });
        try
        {
            Scene.Build(prefs, address);
            // Polls for up to 50 steps of 0.1 s until both the link and the icon have arrived.
            for (int i = 0; i < 50 && (string.IsNullOrEmpty(Get<Link>().gameURL) || !icon()); i++) Engine.Run(0.1);
        }
        finally { http.Close(); }
        Assert.Equal("Tiny Fleet", Get<Link>().GameNameTx.text);
        Assert.Contains("OpenURL: market://details?id=com.example.fleet", Output(Get<Link>().ClickButton));
        Assert.True(icon());
    }

    [Fact]
    public void PromotedGameFallsBackWhenTheServerIsDown()
    {
        // No server answers Start's address, so the panel has to keep its built-in name and link.
        Assert.DoesNotContain("Exception", Output(() => Start("en-US", 0.5)));   // the missing icon bundle too
        Assert.Equal("공성전 : 우당탕탕 용병단", Get<Link>().GameNameTx.text);
        Assert.Contains("OpenURL: market://details?id=com.Minono.Castle", Output(Get<Link>().ClickButton));
    }
}
