/*
 * Checks AdsManager through what it tracks and the message box it opens. Each test resets the
 * shared static state, then either calls AdsManager or raises the SDK's events by hand. It asserts
 * on the returned log text and on handler counts. The managers are made once for the class because
 * their Awake sets static instances and handlers that every test then shares.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsManagerTests
{
    // The scene's objects, made once as the engine does: AdsManager adds its handlers in Awake.
    static AdsManagerTests()
    {
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("UIManager").AddComponent<UIManager>();
    }

    /// <summary>
    /// xUnit builds a fresh instance for each test, so this runs before each one. It sets wiped
    /// prefs, an online network, a ready video and no scene-load ad. It also puts the last
    /// interstitial 100 s before the clock's start, so no cooldown applies.
    /// </summary>
    public AdsManagerTests()
    {
        PlayerPrefs.DeleteAll();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        WJUtils.RewardVideoReady = true;
        AdsManager.Time_Last_InsertAds = -100;
        AdsManager.ShowAdsOnSceneLoaded = false;
    }

    private static UIMessageBox MessageBox()
    {
        UIMessageBox box = null;
        // OpenWindow returns the cached box for this name, so this is the box ShowRewardAds
        // opened, shown again.
        UIManager.Instance.OpenWindow<UIMessageBox>(EUIName.MessageBox, win => box = win);
        return box;
    }

    [Fact]
    public void ShowInsertAds_ShowsTheInterstitialAndRunsTheCloseHandlerOnce()
    {
        int closed = 0;
        string log = Output.Of(() => AdsManager.ShowInsertAds(AdsManager.EInserType.GameOverClickRetry, () => closed++));

        Assert.Contains("ADS interstitial action=1 type=1 failed=None", log);
        Assert.Contains("ADS interstitial action=2 type=1 failed=None", log);
        Assert.Equal(1, closed);
        Assert.True(AdsManager.Time_Last_InsertAds > 0);

        // A second show with no close handler leaves the count at 1, so the first handler is not
        // kept for later shows.
        AdsManager.Time_Last_InsertAds = -100;
        Output.Of(() => AdsManager.ShowInsertAds(AdsManager.EInserType.GameOverClickRetry));
        Assert.Equal(1, closed);
    }

    [Fact]
    public void ShowInsertAds_StopsForNoAdsThenCooldownThenOffline_AndRunsTheCloseHandler()
    {
        int closed = 0;
        GameData.SetNoAds(true);
        // No-ads stops before anything is tracked, yet the close handler still runs.
        Assert.Equal(string.Empty, Output.Of(() => AdsManager.ShowInsertAds(AdsManager.EInserType.GameOverClickRetry, () => closed++)));
        Assert.Equal(1, closed);

        GameData.SetNoAds(false);
        // The game is offline and in the cooldown at once, and Cooldown is what gets tracked, so
        // the cooldown is checked before the network.
        Application.internetReachability = NetworkReachability.NotReachable;
        AdsManager.Time_Last_InsertAds = Time.realtimeSinceStartup;
        Assert.Contains("failed=Cooldown", Output.Of(() => AdsManager.ShowInsertAds(AdsManager.EInserType.GameOverClickRetry, () => closed++)));
        Assert.Equal(2, closed);

        AdsManager.Time_Last_InsertAds = -100;
        string log = Output.Of(() => AdsManager.ShowInsertAds(AdsManager.EInserType.GameOverClickRetry, () => closed++));
        Assert.Contains("failed=NetworkNotReachable", log);
        // No SDK call is made once the network check fails.
        Assert.DoesNotContain("[WJUtils]", log);
        Assert.Equal(3, closed);

        // A later interstitial's close does not run a handler that was already called.
        Output.Of(() => WJUtils.onInterstitialStop());
        Assert.Equal(3, closed);
    }

    [Fact]
    public void SceneLoad_ShowsOneInterstitialUnlessChineseAudit()
    {
        AdsManager.ShowAdsOnSceneLoaded = true;
        Assert.Contains("ADS interstitial action=1", Output.Of(() => SceneManager.LoadScene("Game")));
        Assert.False(AdsManager.ShowAdsOnSceneLoaded);
        AdsManager.Time_Last_InsertAds = -100;
        // With the cooldown reset, the empty log shows that the cleared flag, not the cooldown,
        // kept the second load quiet.
        Assert.DoesNotContain("ADS", Output.Of(() => SceneManager.LoadScene("Game")));

        GameSetting.AppPlatform = PlatformVersion.ChineseAudit;
        try
        {
            AdsManager.ShowAdsOnSceneLoaded = true;
            Assert.Equal(string.Empty, Output.Of(() => SceneManager.LoadScene("Game")));
            Assert.True(AdsManager.ShowAdsOnSceneLoaded);
        }
        finally
        {
            // AppPlatform is static, so it is put back even when an assert fails.
            GameSetting.AppPlatform = PlatformVersion.Normal;
        }
    }

    [Fact]
    public void ShowRewardAds_PlaysAReadyVideoAndHandsOnTheUnlockOnce()
    {
        int calls = 0;
        bool unlocked = false;
        string log = Output.Of(() => Assert.True(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ShopCoin, unlock => { calls++; unlocked = unlock; }, null, null)));

        Assert.True(unlocked);
        Assert.Contains("ADS rewardedVideo action=2 type=1 failed=None", log);

        // The SDK closing a video that was not watched to the end.
        log = Output.Of(() => WJUtils.OnGetFreeRewardVideoClose("Skipped", 0));
        Assert.Contains("ADS rewardedVideo action=3 type=1 failed=UserCancel", log);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ShowRewardAds_OfflineOrNotReady_OpensTheMessageBox()
    {
        int opened = 0;
        int closed = 0;
        bool rewarded = false;
        Application.internetReachability = NetworkReachability.NotReachable;
        string log = Output.Of(() => Assert.False(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ShopCoin, unlock => rewarded = true, () => opened++, () => closed++)));

        Assert.Contains("failed=NetworkNotReachable", log);
        UIMessageBox box = MessageBox();
        Assert.StartsWith("No network", box.Label_Message.text);
        Assert.Equal(1, opened);
        Assert.Equal(0, closed);
        box.ButtonEvent_Close();
        // The second close fires nothing, since the box cleared its handler on the first.
        box.ButtonEvent_Close();
        Assert.Equal(1, closed);
        Assert.False(box.gameObject.activeSelf);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        WJUtils.RewardVideoReady = false;
        log = Output.Of(() => Assert.False(AdsManager.ShowRewardAds(AdsManager.ERewardVideoType.ShopCoin, unlock => rewarded = true, () => opened++, () => closed++)));

        Assert.Contains("failed=NotReady", log);
        // Not ready stops before the SDK plays anything, and the box shows a different message.
        Assert.DoesNotContain("[WJUtils]", log);
        Assert.StartsWith("No video", MessageBox().Label_Message.text);
        Assert.Equal(2, opened);
        Assert.False(rewarded);
    }

    [Fact]
    public void AdsClick_TracksCodesOneToThreeOnly()
    {
        string log = Output.Of(() =>
        {
            for (int action = 1; action <= 5; action++)
            {
                WJUtils.onAdsClick(action);
            }
        });

        Assert.Contains("ADS banner action=4 type=1", log);
        Assert.Contains("ADS interstitial action=4", log);
        Assert.Contains("ADS rewardedVideo action=4", log);
        Assert.Contains("event click rewarded", log);
        // Codes 4 and 5 track nothing: there are three click events and three ADS lines, one for
        // each of codes 1 to 3.
        Assert.Equal(3, Regex.Matches(log, "event click").Count);
        Assert.Equal(3, Regex.Matches(log, "ADS ").Count);
    }
}
