// The start: plays the engine's part (makes the scene's objects, loads the scene, runs frames in
// real time), then drives each of the game's jobs once and prints what comes back. Saved data
// lives in PlayerPrefs.json beside the program, so counters go on from the last run.
using System;
using System.Threading;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // These are made before the first LoadScene because AddComponent runs Awake at once, and
        // Awake is where UIManager and UIShop set their Instance.
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("UIManager").AddComponent<UIManager>();
        new GameObject("UIShop").AddComponent<UIShop>();
        // LoadScene only raises sceneLoaded, so it reaches whatever handlers the managers added in
        // Awake.
        SceneManager.LoadScene("Main");

        // With the default m_MoveSpeed of 1 and 0.05 s frames, the fish moves 0.05 units a frame
        // along the direction last given to SetPlayerMoveDir.
        Player player = new GameObject("Fish").AddComponent<Player>();
        GameObject food = new GameObject("Food");
        food.transform.position = new Vector3(1, 0, 0);
        FishSeek seek = new FishSeek { target = food };
        int frames = 0;
        Status status = Status.Running;
        // The first ExecuteAction runs OnExecute and later ones run OnUpdate. Status stays Running
        // until the task calls EndAction, and the loop has no frame limit of its own. The task
        // acts before each frame, then RunFrame moves the fish.
        while (status == Status.Running)
        {
            status = seek.ExecuteAction(player);
            RunFrame(player.gameObject);
            frames++;
        }
        Print("FishSeek", seek.summaryInfo + ": " + status + " after " + frames + " frames, fish at " + player.transform.position);

        AdsManager.ShowInsertAds(AdsManager.EInserType.GameOverClickRetry, () => Print("Interstitial", "interstitial closed"));
        // This comes straight after the first show, so Time_Last_InsertAds is fresh. The tests
        // expect a Cooldown failure to be tracked and the close handler still to run.
        AdsManager.ShowInsertAds(AdsManager.EInserType.GameOverClickRetry, () => Print("Interstitial", "in the cooldown no ad is shown; close handler run at once"));

        DataBindExample bind = new GameObject("DataBind").AddComponent<DataBindExample>();
        bind.myFloat = 2.5f;
        frames = 0;
        // WaitAction is polled once a frame, with the object's Update run between polls; frames
        // counts the polls that came back Running.
        while (bind.WaitAction(1f) == Status.Running)
        {
            RunFrame(bind.gameObject);
            frames++;
        }
        Print("DataBind", "WaitAction(1) succeeded after " + frames + " running frames");

        // The sceneLoaded handler reads this flag. The tests expect it to be cleared after the
        // interstitial and left set in a ChineseAudit build.
        AdsManager.ShowAdsOnSceneLoaded = true;
        SceneManager.LoadScene("Game");
        Print("Scene load", "after the scene load ShowAdsOnSceneLoaded is " + AdsManager.ShowAdsOnSceneLoaded);

        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, the tests expect false, a tracked NetworkNotReachable failure and the message
        // box opened through the third argument; closing the box runs the fourth.
        bool played = AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ShopCoin, unlock => Print("Rewarded video", "never: offline"), () => Print("Rewarded video", "message box open"), () => Print("Rewarded video", "message box closed"));
        // OpenWindow returns the same cached box, and closing it hides it and fires the stored
        // close handler once.
        UIManager.Instance.OpenWindow<UIMessageBox>(EUIName.MessageBox, win => win.ButtonEvent_Close());
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Print("Rewarded video", "offline video played: " + played);
        // Null open and close handlers do for this path: the video plays, and the tests expect the
        // unlock callback to run once, with true.
        played = AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ShopCoin, unlock => Print("Rewarded video", "video closed, unlocked: " + unlock), null, null);
        Print("Rewarded video", "online video played: " + played);

        // The tests expect codes 1 to 3 each to track one click and other codes to track nothing,
        // so the fourth call prints nothing.
        for (int action = 1; action <= 4; action++)
        {
            WJUtils.onAdsClick(action);
        }
        Print("Ad clicks", "clicks 1 to 4 sent");

        GameData.SetGDPR_EUUser(1);
        GameData.SetGDPR_Analytics(false);
        GameData.SetGDPR_ADS(true);
        GameData.InitGDPRState();
        Print("GDPR", "EU user " + GameData.GetGDPR_EUUser() + ", analytics " + GameData.GetGDPR_Analytics() + ", ads " + GameData.GetGDPR_ADS());

        // The handler is set before AddPlayerExp so it is in place for the change it reports;
        // OnCoinUpdate is set before SetCoin for the same reason.
        GameData.OnExpUpdate = (exp, from) => Print("Exp", "OnExpUpdate heard " + exp);
        GameData.AddPlayerExp(100, Vector3.zero);
        Print("Exp", GameData.GetPlayerName() + " is level " + GameData.GetPlayerLv() + " with " + GameData.GetPlayerExp() + " exp, data version " + GameData.GetDataVersion());

        GameData.OnCoinUpdate = (coin, from) => Print("Coins", "OnCoinUpdate heard " + coin);
        GameData.SetCoin(50, null);
        GameData.SetNoAds(false);
        Print("Coins", "coins " + GameData.GetCoin() + ", no ads " + GameData.GetNoAds());

        // Social starts with nobody signed in. best + 10 is above the stored best, so the first
        // SetScoreBest gets a higher score and the second an equal one, and their results show how
        // each case is treated.
        Social.localUser.authenticated = true;
        int best = GameData.GetScoreBest() + 10;
        Print("Best score", "best " + best + " kept: " + GameData.SetScoreBest(best) + ", again: " + GameData.SetScoreBest(best));

        // There are two logins in one run, so the printed days and mission value show how a repeat
        // login is counted.
        GameData.SetLogin();
        GameData.SetLogin();
        Print("Login", "login days " + GameData.GetLoginDays() + ", mission " + SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginDays));

        GameData.AddTotalPlayTimes();
        GameData.AddMTBackgroundPlay();
        GameData.AddTotalTournament();
        GameData.SetLastPlay(1, 2);
        Print("Counters", "plays " + GameData.GetTotalPlayTimes() + ", background plays " + GameData.GetMTBackgroundPlay() + ", tournaments " + GameData.GetTotalTournament() + ", vibrate " + GameData.GetVibrate());

        // The string must have SkinOwnData's shape, since CheckOwnSkin parses it with
        // FromJson<SkinOwnData> and looks for the key in Keys.
        GameData.SetSkinOwn("{\"Keys\":[\"Fish_Shark\"]}");
        Print("Skins", "skin in use " + GameData.GetSkinUse() + ", owned " + GameData.GetSkinOwn() + ", data version " + GameData.GetDataVersion());

        GameData.InitABType();
        Print("A/B test", "A/B version " + GameData.Version_ABTest);

        // The default skin counts as owned whatever is stored. Fish_Whale is neither the default
        // nor in the owned list written above, so it counts as not owned.
        ShopSkinItem own = MakeShopItem(SkinSetting.Instance.DefaultSkin);
        ShopSkinItem coin = MakeShopItem(new SkinConfig { Key = "Fish_Whale", Price = 200, ShopType = ESkinShopType.Coin });
        own.ButtonEvent_Select();
        coin.ButtonEvent_Select();
        Print("Shop", "default skin locked " + own.IsLock + ", selected " + own.IsSelect + ", state " + own.Label_State.text);
        Print("Shop", "coin skin locked " + coin.IsLock + ", selected " + coin.IsSelect + ", price " + coin.Label_Price.text + " in " + coin.Label_Price.color);
    }

    /// <summary>Builds a shop item as its prefab would be, and inits it with the skin.</summary>
    public static ShopSkinItem MakeShopItem(SkinConfig config)
    {
        ShopSkinItem item = new GameObject("ShopSkinItem").AddComponent<ShopSkinItem>();
        item.Im_BG = new GameObject("Im_BG").AddComponent<Image>();
        item.Im_Select = new GameObject("Im_Select").AddComponent<Image>();
        item.Im_Icon = new GameObject("Im_Icon").AddComponent<Image>();
        item.Im_Tick = new GameObject("Im_Tick").AddComponent<Image>();
        item.Im_Video = new GameObject("Im_Video").AddComponent<Image>();
        item.Label_State = new GameObject("Label_State").AddComponent<Text>();
        item.Label_Price = new GameObject("Label_Price").AddComponent<Text>();
        item.m_Button = new GameObject("Button").AddComponent<Button>();
        item.m_SliderMission = new GameObject("Slider").AddComponent<Slider>();
        item.m_SpriteBG = new Sprite[] { new Sprite(), new Sprite(), new Sprite() };
        item.Init(config);
        return item;
    }

    private static void RunFrame(GameObject gameObject)
    {
        // A fixed 0.05 s frame plus a 50 ms sleep keeps Time.deltaTime roughly in step with
        // realtimeSinceStartup.
        Time.deltaTime = 0.05f;
        // Only this object's components get Update during the frame.
        gameObject.SendMessage("Update");
        Thread.Sleep(50);
    }

    private static void Print(string subject, string result)
    {
        Console.WriteLine("== " + subject + ": " + result);
    }
}
