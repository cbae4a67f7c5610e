/*
 * Keeps player progress, settings, consent flags and A/B test state in PlayerPrefs through static
 * getters and setters. Each setter saves at once, and each getter supplies a default for a missing
 * key. Coin and experience changes are broadcast through static events. Writes of skin ownership
 * or mission data also bump a data-version counter. The A/B region builds a numeric version string
 * from a fixed version and the user's test group.
 */
using UnityEngine;
using System;

public class GameData
{
    /// <summary>
    /// These strings are the stored PlayerPrefs keys; renaming one leaves saved values unreachable,
    /// and the getter then returns its default.
    /// </summary>
    private const string KEY_DATA_VERSION = "DataVersion";
    private const string KEY_FIRST_LOGIN_DATE = "FirstLoginDate";
    private const string KEY_SCORE = "Score";
    private const string KEY_VIBRATE = "Vibrate";
    private const string KEY_LOGIN_DAYS = "LoginDays";
    private const string KEY_LOGIN_DATE = "LoginDate";
    private const string KEY_PLAYER_NAME = "PlayerName";
    private const string KEY_PLAYER_LV = "PlayerLv";
    private const string KEY_PLAYER_EXP = "PlayerExp";
    private const string KEY_COIN = "Coin";
    private const string KEY_NO_ADS = "NoAds";
    private const string KEY_TOTAL_PLAY_TIMES = "TotalPlayTimes";
    private const string KEY_TOURNAMENT = "Tournament";
    private const string KEY_TOTAL_TOURNAMENT = "TotalTournament";
    private const string KEY_SKIN_USE = "SkinUse";
    private const string KEY_SKIN_OWN = "SkinOwn";
    private const string KEY_SKIN_MISSION = "SkinMission";
    private const string KEY_LAST_CONFIG = "LastConfig";
    private const string KEY_LAST_GAME_TYPE = "LastGameType";
    private const string KEY_MT_BACKGROUND_PLAY = "MT_BackgroundPlay";

    /// <summary>
    /// Coin listeners receive the new total and an optional start position; exp listeners receive
    /// only the amount added.
    /// </summary>
    public static Action<int, Vector3?> OnCoinUpdate;
    public static Action<int, Vector3> OnExpUpdate;

    #region GDPR
    private const string KEY_GDPR_EU_USER = "GDPR_EUUser";//1-欧盟用户  非1-不是欧盟用户
    private const string KEY_GDPR_VERIFY = "GDPR_Verify";//1-未来有弹窗，看下是否可以完成隐私设置  非1-完成隐私设置
    private const string KEY_GDPR_ANALYTICS = "GDPR_ANALYTICS";//1-允许统计 非1-不允许
    private const string KEY_GDPR_ADS = "GDPR_ADS";//1-允许广告中定向数据统计  非1-不允许

    /// <summary>
    /// The raw int is stored; GetGDPR_EUUser treats only 1 as EU, so any other value counts as
    /// non-EU.
    /// </summary>
    public static void SetGDPR_EUUser(int type)
    {
        PlayerPrefs.SetInt(KEY_GDPR_EU_USER, type);
        PlayerPrefs.Save();
    }
    public static bool GetGDPR_EUUser()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_EU_USER, 0) == 1;
    }

    public static void SetGDPR_Verify(bool verify)
    {
        PlayerPrefs.SetInt(KEY_GDPR_VERIFY, verify ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetGDPR_Verify()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_VERIFY, 0) == 1;
    }

    public static void SetGDPR_Analytics(bool allow)
    {
        PlayerPrefs.SetInt(KEY_GDPR_ANALYTICS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Analytics and ad consent default to allowed (1) when never set, while the EU and verify
    /// flags default to off (0).
    /// </summary>
    public static bool GetGDPR_Analytics()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_ANALYTICS, 1) == 1;
    }

    public static void SetGDPR_ADS(bool allow)
    {
        PlayerPrefs.SetInt(KEY_GDPR_ADS, allow ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetGDPR_ADS()
    {
        return PlayerPrefs.GetInt(KEY_GDPR_ADS, 1) == 1;
    }
    /// <summary>
    /// Acts only for EU users: it calls StopTracking on the tracking helper when analytics is
    /// denied and passes the stored ads consent to WJUtils. Non-EU users are left unchanged, and
    /// tracking is never restarted here.
    /// </summary>
    public static void InitGDPRState()
    {
        if (GetGDPR_EUUser())
        {
            if (!GetGDPR_Analytics())
            {
                AppsFlyerEventHelper.StopTracking();
            }
            WJUtils.setGDPRAdsConsent(GetGDPR_ADS());
        }
    }

    #endregion



    public static void SetPlayerName(string name)
    {
        PlayerPrefs.SetString(KEY_PLAYER_NAME, name);
        PlayerPrefs.Save();
    }
    public static string GetPlayerName()
    {
        // With no stored name, the default depends on the configured language: either Chinese
        // setting yields a Chinese default, and anything else yields "Player".
        return PlayerPrefs.GetString(KEY_PLAYER_NAME, TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language == SystemLanguage.ChineseSimplified || TORVILOR.IScriptableObjectReader<TORVILOR.SettingReader, TORVILOR.SettingAsset>.ScriptableObject.Language == SystemLanguage.Chinese ? "玩家" : "Player");
    }
    /// <summary>
    /// With no argument the counter is incremented, e.g. stored 3 becomes 4; the skin setters call
    /// it this way after every write.
    /// </summary>
    public static void SetDataVersion(int? version = null)
    {
        if (version.HasValue)
        {
            PlayerPrefs.SetInt(KEY_DATA_VERSION, version.Value);
        }
        else
        {
            PlayerPrefs.SetInt(KEY_DATA_VERSION, GetDataVersion() + 1);
        }
        PlayerPrefs.Save();
    }
    public static int GetDataVersion()
    {
        return PlayerPrefs.GetInt(KEY_DATA_VERSION, 0);
    }
    public static void SetPlayerLv(int lv)
    {
        PlayerPrefs.SetInt(KEY_PLAYER_LV, lv);
        PlayerPrefs.Save();
    }
    public static int GetPlayerLv()
    {
        return PlayerPrefs.GetInt(KEY_PLAYER_LV, 0);
    }
    public static void SetPlayerExp(int exp)
    {
        PlayerPrefs.SetInt(KEY_PLAYER_EXP, exp);
        PlayerPrefs.Save();
    }
    public static int GetPlayerExp()
    {
        return PlayerPrefs.GetInt(KEY_PLAYER_EXP, 0);
    }
    /// <summary>
    /// Carries overflow across levels. Start at level 0 with 80 exp and add 50, with
    /// LvDatas[0].LvMaxExp 100 and LvDatas[1].LvMaxExp 200: the total 130 drops to 30 at level 1
    /// and stops there. Once the level equals LvDatas.Length, exp keeps growing with no cap.
    /// Listeners get the added amount, not the new total.
    /// </summary>
    public static void AddPlayerExp(int addExp, Vector3 startPos)
    {
        int addLv = GetPlayerLv();
        int addExpTotal = GetPlayerExp() + addExp;
        while(addLv < ExpConfig.Instance.LvDatas.Length && addExpTotal >= ExpConfig.Instance.LvDatas[addLv].LvMaxExp)
        {
            addExpTotal -= ExpConfig.Instance.LvDatas[addLv].LvMaxExp;
            addLv++;
        }
        SetPlayerLv(addLv);
        SetPlayerExp(addExpTotal);
        if(OnExpUpdate!=null)
        {
            OnExpUpdate(addExp,startPos);
        }
    }
    /// <summary>
    /// With isAdd true, num is added to the stored balance, and a negative num subtracts. With
    /// false, the balance is overwritten. Listeners always receive the resulting balance, and no
    /// lower bound is applied.
    /// </summary>
    public static void SetCoin(int num, Vector3? startPos, bool isAdd = true)
    {
        int newCoin = isAdd ? GetCoin() + num : num;
        PlayerPrefs.SetInt(KEY_COIN, newCoin);
        PlayerPrefs.Save();
        if (OnCoinUpdate != null)
        {
            OnCoinUpdate(newCoin, startPos);
        }
    }
    public static int GetCoin()
    {
        return PlayerPrefs.GetInt(KEY_COIN, 0);
    }
    public static void SetNoAds(bool remove)
    {
        PlayerPrefs.SetInt(KEY_NO_ADS, remove ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetNoAds()
    {
        return PlayerPrefs.GetInt(KEY_NO_ADS, 0) == 1;
    }
    /// <summary>
    /// Returns true only for a strictly higher score, so a tie returns false and skips the
    /// leaderboard report. That report is also skipped when the local user is not authenticated.
    /// </summary>
    public static bool SetScoreBest(int score)
    {
        int best = GetScoreBest();
        if (score > best)
        {
            Debug.Log("=========set best score : " + score + "==old score=" + GetScoreBest());
            PlayerPrefs.SetInt(KEY_SCORE, score);
            PlayerPrefs.Save();
            if (UnityEngine.Social.localUser.authenticated)
            {
                UnityEngine.Social.ReportScore(score, "BigBigBaller_leaderboard", null);
            }
            return true;
        }
        return false;
    }
    public static int GetScoreBest()
    {
        return PlayerPrefs.GetInt(KEY_SCORE, 0);
    }
    public static bool GetVibrate()
    {
        // Vibration defaults to on.
        return PlayerPrefs.GetInt(KEY_VIBRATE, 1) == 1;
    }
    public static void SetVibrate(bool open)
    {
        PlayerPrefs.SetInt(KEY_VIBRATE, open ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static void SetLogin()
    {
        // Dates are stored as year-month-day without zero padding and read back by splitting on
        // '-', so the stored string must keep three numeric parts. The default makes the first
        // call count as a new day.
        string now = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        string[] oldDateStr = PlayerPrefs.GetString(KEY_LOGIN_DATE, "1970-1-1").Split('-');
        DateTime oldDate = new DateTime(int.Parse(oldDateStr[0]), int.Parse(oldDateStr[1]), int.Parse(oldDateStr[2]));
        // The first login date is written once and never overwritten.
        if (!PlayerPrefs.HasKey(KEY_FIRST_LOGIN_DATE))
        {
            PlayerPrefs.SetString(KEY_FIRST_LOGIN_DATE, now);
            PlayerPrefs.Save();
        }
        if (DateTime.Now.Year > int.Parse(oldDateStr[0]) || DateTime.Now.Month > int.Parse(oldDateStr[1]) || DateTime.Now.Day > int.Parse(oldDateStr[2]))
        {
            PlayerPrefs.SetInt(KEY_LOGIN_DAYS, GetLoginDays() + 1);
            PlayerPrefs.SetString(KEY_LOGIN_DATE, now);
            PlayerPrefs.Save();
            SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_LoginDays, 1);
        }
        // oldDate was parsed before the update above, so it holds the previous login day at
        // midnight, while DateTime.Now carries the time of day. For last day D and now D+1 at
        // 18:00, the gap is 1 day 18 hours, so Days is 1.
        if ((DateTime.Now - oldDate).Days == 1)
        {
            SkinManager.Instance.AddMissionValue(ESkinUnlockType.Mission_LoginTomorrow, 1);
        }
    }
    public static int GetLoginDays()
    {
        return PlayerPrefs.GetInt(KEY_LOGIN_DAYS, 0);
    }
    public static void AddTotalPlayTimes()
    {
        PlayerPrefs.SetInt(KEY_TOTAL_PLAY_TIMES, GetTotalPlayTimes() + 1);
        PlayerPrefs.Save();
    }
    public static int GetTotalPlayTimes()
    {
        return PlayerPrefs.GetInt(KEY_TOTAL_PLAY_TIMES, 0);
    }
    public static void AddMTBackgroundPlay(bool reset = false)
    {
        // With reset true the counter is set to 0; otherwise it goes up by one.
        PlayerPrefs.SetInt(KEY_MT_BACKGROUND_PLAY, !reset ? GetMTBackgroundPlay() + 1 : 0);
        PlayerPrefs.Save();
    }
    public static int GetMTBackgroundPlay()
    {
        return PlayerPrefs.GetInt(KEY_MT_BACKGROUND_PLAY, 0);
    }
    public static void SetSkinUse(string key)
    {
        PlayerPrefs.SetString(KEY_SKIN_USE, key);
        PlayerPrefs.Save();
    }
    public static string GetSkinUse()
    {
        // Falls back to the key of the configured default skin when none is stored.
        return PlayerPrefs.GetString(KEY_SKIN_USE, SkinSetting.Instance.DefaultSkin.Key);
    }
    public static void SetSkinOwn(string json)
    {
        PlayerPrefs.SetString(KEY_SKIN_OWN, json);
        PlayerPrefs.Save();
        // Each write of skin ownership or mission data also bumps the data version.
        GameData.SetDataVersion();
    }
    public static string GetSkinOwn()
    {
        return PlayerPrefs.GetString(KEY_SKIN_OWN, string.Empty);
    }
    public static void SetSkinMission(string json)
    {
        PlayerPrefs.SetString(KEY_SKIN_MISSION, json);
        PlayerPrefs.Save();
        GameData.SetDataVersion();
    }
    public static string GetSkinMission()
    {
        return PlayerPrefs.GetString(KEY_SKIN_MISSION, string.Empty);
    }
    public static void SetLastPlay(int gameType,int configIndex)
    {
        // Both values are written before the single Save, so they are persisted together.
        PlayerPrefs.SetInt(KEY_LAST_GAME_TYPE, gameType);
        PlayerPrefs.SetInt(KEY_LAST_CONFIG, configIndex);
        PlayerPrefs.Save();
    }
    public static int GetLastConfigIndex()
    {
        return PlayerPrefs.GetInt(KEY_LAST_CONFIG, 0);
    }
    public static int GetLastGameType()
    {
        return PlayerPrefs.GetInt(KEY_LAST_GAME_TYPE, 0);
    }

    public static void SetTournament(string json)
    {
        PlayerPrefs.SetString(KEY_TOURNAMENT, json);
        PlayerPrefs.Save();
    }
    public static string GetTournament()
    {
        return PlayerPrefs.GetString(KEY_TOURNAMENT, string.Empty);
    }
    public static void AddTotalTournament()
    {
        PlayerPrefs.SetInt(KEY_TOTAL_TOURNAMENT, GetTotalTournament()+1);
        PlayerPrefs.Save();
    }
    public static int GetTotalTournament()
    {
        return PlayerPrefs.GetInt(KEY_TOTAL_TOURNAMENT, 0);
    }

    #region ABrver

    /// <summary>
    /// The enum values are added to the numeric base version, so Mode_Default leaves it unchanged
    /// and Mode_OldUser adds 4.
    /// </summary>
    public enum GameModeType
    {
        Mode_Default=0,
        Mode_OldUser=4,
    }
    public static GameModeType ABGameType { get; private set; }

    public static string Version_ABTest { get; private set; }
    
    private static int DEFAULT_AB_VERSION;

    private const string KEY_AB_TEST = "ABTest";
    private const string KEY_AB_INIT_VERSION = "ABInitVersion";


    public static void InitABType()
    {
        // Strips the dots from the version and right-pads it with zeros to four digits: "1.0.2"
        // becomes "102", then "1020".
        var maskStr = "1.0.2".Replace(".", string.Empty);
        
        for(int i=0,length=4-maskStr.Length;i<length;i++)
        {
            maskStr = maskStr + "0";
        }
        
        DEFAULT_AB_VERSION = int.Parse(maskStr);

        // Test users whose stored init version is "1.0.2" get Mode_Default and version "1020";
        // everyone else gets Mode_OldUser and "1024". GetABInitVersion returns "1.0.2" when
        // nothing is stored, so a test user without a stored value also gets Mode_Default.
        if (GetUserABTest())
        {
            if (GetABInitVersion() != "1.0.2")
            {
                ABGameType = GameModeType.Mode_OldUser;/////mode 4
            }
            else
            {
                ABGameType = GameModeType.Mode_Default;////mode 0
            }
        }
        else
        {
            ABGameType = GameModeType.Mode_OldUser;////不参与测试
        }
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();
        Debug.Log("##########AB Test version ========IsOpen: "+ GetUserABTest()+"===Version: "+ Version_ABTest);
    }

    /// <summary>
    /// Needs InitABType to have set DEFAULT_AB_VERSION first; before that the base is 0 and the
    /// version string becomes "0" or "4".
    /// </summary>
    public static void SetTestModeABType(GameModeType type)
    {
        ABGameType = type;
        Version_ABTest = (DEFAULT_AB_VERSION + (int)ABGameType).ToString();
    }
    public static void SetUserABTest(bool doTest)
    {
        PlayerPrefs.SetInt(KEY_AB_TEST, doTest ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool GetUserABTest()
    {
        // Defaults to not in the test.
        return PlayerPrefs.GetInt(KEY_AB_TEST, 0) == 1;
    }
    public static void SetABInitVersion()//在AB test之前已经安装的用户才set 此方法
    {
        PlayerPrefs.SetString(KEY_AB_INIT_VERSION, "1.0.2");
        PlayerPrefs.Save();
    }
    public static string GetABInitVersion()
    {
        return PlayerPrefs.GetString(KEY_AB_INIT_VERSION, "1.0.2");
    }
    #endregion
}
