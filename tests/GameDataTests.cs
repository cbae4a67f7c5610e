/*
 * Checks GameData's persisted player state: consent flags, profile and levels, coins, best score,
 * login days, settings counters, skin ownership and A/B mode selection. Every value is read back
 * through GameData getters after GameData setters, so the tests fix the defaults and arithmetic
 * those accessors expose. Some tests also patch PlayerPrefs keys or the shared setting asset
 * directly to reach states the setters alone can't.
 */
using System;
using TORVILOR;
using UnityEngine;
using Xunit;

public class GameDataTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so wiping PlayerPrefs here gives every test the
    /// default state.
    /// </summary>
    public GameDataTests()
    {
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void InitGDPRState_AppliesConsentOnlyForEUUsers()
    {
        // Analytics and ads consent both default to true on empty prefs.
        Assert.True(GameData.GetGDPR_Analytics());
        Assert.True(GameData.GetGDPR_ADS());
        GameData.SetGDPR_Analytics(false);
        GameData.SetGDPR_ADS(false);
        GameData.SetGDPR_Verify(true);
        Assert.True(GameData.GetGDPR_Verify());
        // Nothing is printed while the user is not marked as an EU user, even with consent
        // withdrawn and verified.
        Assert.Equal(string.Empty, Output.Of(GameData.InitGDPRState));

        GameData.SetGDPR_EUUser(1);
        string log = Output.Of(GameData.InitGDPRState);
        Assert.Contains("tracking stopped", log);
        Assert.Contains("consent False", log);

        GameData.SetGDPR_Analytics(true);
        // Granting analytics consent again removes the "tracking stopped" message.
        Assert.DoesNotContain("tracking stopped", Output.Of(GameData.InitGDPRState));
    }

    [Fact]
    public void PlayerProfile_NameByLanguageLevelsAndDataVersion()
    {
        SettingAsset setting = IScriptableObjectReader<SettingReader, SettingAsset>.ScriptableObject;
        Assert.Equal("Player", GameData.GetPlayerName());
        // The setting asset is static and PlayerPrefs.DeleteAll does not reset it, so the language
        // must be restored in finally or later tests would see Chinese.
        setting.Language = SystemLanguage.Chinese;
        try
        {
            // With no stored name, the default name follows the configured language; an explicitly
            // set name then overrides it.
            Assert.Equal("玩家", GameData.GetPlayerName());
            GameData.SetPlayerName("Nemo");
            Assert.Equal("Nemo", GameData.GetPlayerName());
        }
        finally
        {
            setting.Language = SystemLanguage.English;
        }

        int heard = 0;
        GameData.OnExpUpdate = (exp, from) => heard = exp;
        GameData.SetPlayerExp(50);
        // 50 + 100 = 150 crosses one level threshold and leaves 30. The callback receives the
        // added 100, not the balance.
        GameData.AddPlayerExp(100, Vector3.zero);
        Assert.Equal(1, GameData.GetPlayerLv());
        Assert.Equal(30, GameData.GetPlayerExp());
        Assert.Equal(100, heard);
        GameData.OnExpUpdate = null;

        int top = ExpConfig.Instance.LvDatas.Length;
        GameData.SetPlayerLv(top);
        // At the top level no further level-up happens, and the 5000 accumulates onto the leftover
        // 30 to give 5030.
        GameData.AddPlayerExp(5000, Vector3.zero);
        Assert.Equal(top, GameData.GetPlayerLv());
        Assert.Equal(5030, GameData.GetPlayerExp());

        // Each call without an argument raises the version by one from 0, and an explicit argument
        // replaces it.
        GameData.SetDataVersion();
        GameData.SetDataVersion();
        Assert.Equal(2, GameData.GetDataVersion());
        GameData.SetDataVersion(7);
        Assert.Equal(7, GameData.GetDataVersion());
    }

    [Fact]
    public void SetCoin_AddsOrReplacesAndReportsTheBalance()
    {
        int heard = 0;
        GameData.OnCoinUpdate = (coin, from) => heard = coin;
        // By default SetCoin adds, so 10 then -4 gives 6. The callback receives the new balance.
        GameData.SetCoin(10, null);
        GameData.SetCoin(-4, null);
        Assert.Equal(6, GameData.GetCoin());
        Assert.Equal(6, heard);
        // Passing false replaces the balance with 3 instead of adding.
        GameData.SetCoin(3, Vector3.zero, false);
        Assert.Equal(3, GameData.GetCoin());
        Assert.Equal(3, heard);
        GameData.OnCoinUpdate = null;

        GameData.SetNoAds(true);
        Assert.True(GameData.GetNoAds());
    }

    [Fact]
    public void SetScoreBest_KeepsOnlyHigherAndReportsWhileSignedIn()
    {
        string log = Output.Of(() => Assert.True(GameData.SetScoreBest(10)));
        Assert.DoesNotContain("[Social]", log);
        // Only a strictly higher score counts: an equal score returns false, as does a lower one.
        Assert.False(GameData.SetScoreBest(10));
        Assert.False(GameData.SetScoreBest(5));
        Assert.Equal(10, GameData.GetScoreBest());

        // Social.localUser is shared static state, so authentication is reset in finally.
        Social.localUser.authenticated = true;
        try
        {
            Assert.Contains("report score 20", Output.Of(() => GameData.SetScoreBest(20)));
        }
        finally
        {
            Social.localUser.authenticated = false;
        }
    }

    [Fact]
    public void SetLogin_CountsEachDayOnceAndTheNextDay()
    {
        GameData.SetLogin();
        // A second login on the same day is not counted again, and the next-day mission stays at
        // 0.
        GameData.SetLogin();
        Assert.Equal(1, GameData.GetLoginDays());
        Assert.Equal(1, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginDays));
        Assert.Equal(0, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginTomorrow));

        DateTime yesterday = DateTime.Now.AddDays(-1);
        // The stored login date is moved back one day so the next SetLogin sees a new, consecutive
        // day.
        PlayerPrefs.SetString("LoginDate", string.Format("{0}-{1}-{2}", yesterday.Year, yesterday.Month, yesterday.Day));
        GameData.SetLogin();
        GameData.SetLogin();
        Assert.Equal(2, GameData.GetLoginDays());
        Assert.Equal(2, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginDays));
        Assert.Equal(1, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginTomorrow));
    }

    [Fact]
    public void SettingsAndCounters()
    {
        Assert.True(GameData.GetVibrate());
        GameData.SetVibrate(false);
        Assert.False(GameData.GetVibrate());
        GameData.AddTotalPlayTimes();
        GameData.AddTotalPlayTimes();
        Assert.Equal(2, GameData.GetTotalPlayTimes());
        GameData.AddMTBackgroundPlay();
        GameData.AddMTBackgroundPlay();
        Assert.Equal(2, GameData.GetMTBackgroundPlay());
        // Passing true resets the counter to 0 instead of adding.
        GameData.AddMTBackgroundPlay(true);
        Assert.Equal(0, GameData.GetMTBackgroundPlay());
        GameData.SetTournament("{\"Round\":2}");
        GameData.AddTotalTournament();
        Assert.Equal("{\"Round\":2}", GameData.GetTournament());
        Assert.Equal(1, GameData.GetTotalTournament());
        GameData.SetLastPlay(3, 5);
        Assert.Equal(3, GameData.GetLastGameType());
        Assert.Equal(5, GameData.GetLastConfigIndex());
    }

    [Fact]
    public void SkinData_DefaultSkinOwnershipAndDataVersion()
    {
        Assert.Equal("Fish_Default", GameData.GetSkinUse());
        GameData.SetSkinUse("Fish_Whale");
        Assert.Equal("Fish_Whale", GameData.GetSkinUse());

        SkinConfig whale = new SkinConfig { Key = "Fish_Whale" };
        // The default skin counts as owned without being in the stored list.
        Assert.True(SkinManager.Instance.CheckOwnSkin(SkinSetting.Instance.DefaultSkin));
        Assert.False(SkinManager.Instance.CheckOwnSkin(whale));
        GameData.SetSkinOwn("{\"Keys\":[\"Fish_Whale\"]}");
        Assert.True(SkinManager.Instance.CheckOwnSkin(whale));
        // Storing the owned list raises the data version to 1.
        Assert.Equal(1, GameData.GetDataVersion());

        SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_LoginTomorrow, 2);
        SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_LoginTomorrow, 1);
        // Mission values accumulate per type (2 + 1 = 3) and leave other types at 0. Each add also
        // raises the data version, giving 1 + 2 = 3.
        Assert.Equal(3, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginTomorrow));
        Assert.Equal(0, SkinManager.Instance.GetMissionValue(ESkinUnlockType.Mission_LoginDays));
        Assert.Equal(3, GameData.GetDataVersion());
    }

    [Fact]
    public void InitABType_GivesTheModeAndVersion()
    {
        // On empty prefs the mode is the old-user mode with version "1024".
        GameData.InitABType();
        Assert.Equal(GameData.GameModeType.Mode_OldUser, GameData.ABGameType);
        Assert.Equal("1024", GameData.Version_ABTest);

        GameData.SetUserABTest(true);
        GameData.InitABType();
        Assert.Equal("1020", GameData.Version_ABTest);
        // Recording the init version switches the mode to the default mode.
        GameData.SetABInitVersion();
        GameData.InitABType();
        Assert.Equal(GameData.GameModeType.Mode_Default, GameData.ABGameType);

        PlayerPrefs.SetString("ABInitVersion", "1.0.1");
        GameData.InitABType();
        Assert.Equal("1024", GameData.Version_ABTest);
        GameData.SetTestModeABType(GameData.GameModeType.Mode_Default);
        Assert.Equal("1020", GameData.Version_ABTest);
    }
}
