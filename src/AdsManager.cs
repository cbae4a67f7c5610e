/*
 * Routes interstitial and rewarded-video requests to WJUtils and reports each outcome to
 * analytics. ShowInsertAds and ShowRewardAds save the current placement type and the caller's
 * close callback in static fields, then ask WJUtils to play. The lifecycle handlers hooked in
 * Awake read those fields: they track Play, Finish or Fail with the stored type, run the stored
 * callback and then clear it. Interstitials are blocked until a cooldown has passed since
 * Time_Last_InsertAds, and rewarded videos reset that timestamp too. Close callbacks only run
 * through those handlers, so an instance must have run Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// One-shot request: when true, the next scene load clears the flag and then shows a
    /// GameOverClickRetry interstitial, so later loads show nothing until it is set again. The
    /// ChineseAudit platform ignores it.
    /// </summary>
    public static bool ShowAdsOnSceneLoaded = false;
    /// <summary>
    /// Member names are sent to tracking through ToString, so renaming one changes the reported ad
    /// type string.
    /// </summary>
    public enum EAdsType
    {
        interstitial,
        rewardedVideo,
        banner,
    }
    /// <summary>
    /// Numbering starts at 1, so Play, Finish, Fail and Click reach tracking as 1, 2, 3 and 4.
    /// </summary>
    public enum EActionType
    {
        Play = 1,
        Finish,
        Fail,
        Click
    }
    public enum EInserType
    {
        GameOverClickRetry =1,
    }
    /// <summary>
    /// Values are cast to int for tracking, and the name is passed as the placement string to the
    /// video call. Inserting, reordering or renaming members therefore changes both what is
    /// reported and what is requested.
    /// </summary>
    public enum ERewardVideoType
    {
        ShopCoin = 1,
        GameOverTurntable_Ranking,
        TurntableOnceMore,
        GameOverVideoExp_Ranking,
        TryRandomSkinVideo,
        GameOverTurntable_Survive,
        GameOverVideoExp_Survive,
        RankingAwardVidoeCoin,
        ChestOpen,
        SurviveRebirthVideo,
        BuffVideoAddSize,
        MissionVideoSkip,
        MissionVideoSkipAfterGetAward,
        MissionVideoGetDoubleAward,
        MainMenuVideoCoin,
        TournamentRetry_New,
        TournamentRetry_Current,
        VideoSkin_Watch,
        GameOver_MoreCoin
    }

    private static EInserType m_InsertType;
    public static float Time_Last_InsertAds = 0;
    /// <summary>
    /// Minimum seconds between interstitials, measured on Time.realtimeSinceStartup. Awake lowers
    /// it to 1 on every platform except ChineseAudit.
    /// </summary>
    private static float ADS_CD_INSERT = 60;////安卓强制
    private static ERewardVideoType m_RewardVideoType;
    void Awake()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
        WJUtils.onInterstitialStart += OnInserAdsStart;
        WJUtils.onInterstitialStop += OnInserAdsClose;
        WJUtils.OnGetFreeRewardVideoStart += OnRewardAdsStart;
        WJUtils.OnGetFreeRewardVideoClose += OnRewardAdsClose;
        WJUtils.onAdsClick += OnAdsClick;

        if(GameSetting.AppPlatform!= PlatformVersion.ChineseAudit)
        {
            ADS_CD_INSERT = 1;////安卓强制
        }
    }
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if(GameSetting.AppPlatform == PlatformVersion.ChineseAudit)
        {
            return;
        }
        if (ShowAdsOnSceneLoaded)
        {
            ShowAdsOnSceneLoaded = false;
            ShowInsertAds(EInserType.GameOverClickRetry);
        }
    }

    public static void ShowInsertAds(EInserType type, Action onInsertClose=null)
    {
        // With no-ads bought, this returns before the type or close handler are recorded and
        // before any event is tracked. When no ad is shown, the close handler runs at once.
        if (GameData.GetNoAds())
        {
            if (onInsertClose != null)
            {
                onInsertClose();
            }
            return;
        }
        // Type and callback are stored before the cooldown and network checks so the failure
        // tracking below reports this placement. Each failure path clears the stored callback and
        // calls it directly, so it fires once.
        m_InsertType = type;
        InsertCloseHandle = onInsertClose;
        // Example: last ad closed at 100 s and this call comes at 130 s, a gap of 30. With the 60
        // s cooldown that fails; with the 1 s cooldown it goes on.
        if (Time.realtimeSinceStartup - Time_Last_InsertAds < ADS_CD_INSERT)
        {
            RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)m_InsertType, RenveVanHelper.ADS_FAILED.Cooldown);
            InsertCloseHandle = null;
            if (onInsertClose != null)
            {
                onInsertClose();
            }
            return;
        }
        if(Application.internetReachability == NetworkReachability.NotReachable)////没有网络连接
        {
            RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Fail, (int)m_InsertType, RenveVanHelper.ADS_FAILED.NetworkNotReachable);
            InsertCloseHandle = null;
            if (onInsertClose != null)
            {
                onInsertClose();
            }
            return;
        }
        Debug.Log("$$$$$===ShowInsertAds= " + m_InsertType + "===" + Time.realtimeSinceStartup+"==Time_Last_InsertAds="+ Time_Last_InsertAds);
        // On this path the callback is not run here; it waits in InsertCloseHandle until
        // OnInserAdsClose fires.
        Common.ShowChartBoost(true, true, WJUtils.ChartboostLocation.LevelComplete);

    }
    //返回是否有视频可播放
    public static bool ShowRewardAds(ERewardVideoType type,Action<bool> onRewardClose, Action onOpenMsg,Action onCoseMsg)
    {
        // The placement and callback are saved even when no video plays, but RewardCloseHandle is
        // only called from OnRewardAdsClose. A false return therefore comes without any callback.
        m_RewardVideoType = type;
        RewardCloseHandle = onRewardClose;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // In both failure branches onOpenMsg runs before the message box opens, and onCoseMsg
            // is added to that window's OnCloseOpen event.
            if (onOpenMsg != null)
            {
                onOpenMsg();
            }
            UIManager.Instance.OpenWindow<UIMessageBox>(EUIName.MessageBox, (win) => {
                if (onCoseMsg != null)
                {
                    win.OnCloseOpen += onCoseMsg;
                }
                win.Open(LocalizationSetting.Instance.GetString("1030"), string.Empty); 
            });
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.NetworkNotReachable);////没有网络连接
        }
        else
        {
            // Only this branch returns true; both message-box paths end by returning false.
            if (WJUtils.IsGetFreeRewardVideoReady(false, string.Empty))
            {
                WJUtils.PlayGetFreeRewardVideo(type.ToString(), true);
                return true;
            }

            if (onOpenMsg != null)
            {
                onOpenMsg();
            }
            UIManager.Instance.OpenWindow<UIMessageBox>(EUIName.MessageBox, (win) => { 
                if (onCoseMsg != null)
                {
                    win.OnCloseOpen += onCoseMsg;
                }
                win.Open(LocalizationSetting.Instance.GetString("1032"), string.Empty); 
            });
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.NotReady);////没有理应直接显示视频但因为视频服务等问题还没加载好
        }
        return false;
    }

    private static Action InsertCloseHandle;////chartboost插屏关闭后会关闭加载插屏  为了确保SHOW在上一个插屏关闭的回调之后加载 所以将回调赋值
    /// <summary>
    /// The cooldown is stamped at start as well as at close, so if no close event arrives the
    /// cooldown still counts from the start.
    /// </summary>
    private void OnInserAdsStart()
    {
        RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Play, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
        
        Debug.Log("$$$$$===OnInserAdsStart= " + m_InsertType + "===" + Time.realtimeSinceStartup + "==Time_Last_InsertAds=" + Time_Last_InsertAds);
        Time_Last_InsertAds = Time.realtimeSinceStartup;
    }
    private void OnInserAdsClose()
    {
        RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Finish, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
        
        Debug.Log("$$$$$===OnInserAdsClose= " + m_InsertType + "===" + Time.realtimeSinceStartup + "==Time_Last_InsertAds=" + Time_Last_InsertAds);
        // The callback is cleared after running, so a second close event without a new
        // ShowInsertAds call does nothing.
        if (InsertCloseHandle!=null)
        {
            InsertCloseHandle();
        }
        InsertCloseHandle = null;
        Time_Last_InsertAds = Time.realtimeSinceStartup;
    }

    private static Action<bool> RewardCloseHandle;
    private void OnRewardAdsStart(string getFreeLockKey, int rewarded)
    {
        RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Play, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
        Time_Last_InsertAds = Time.realtimeSinceStartup;////插屏CD计算 激励视频播放时间算作播放插屏 
        Debug.Log("$$$$$===OnRewardAdsStart: " + Time.realtimeSinceStartup+"==="+Time_Last_InsertAds);
    }
    private void OnRewardAdsClose(string getFreeLockKey, int rewarded)
    {
        // Success is read from WJUtils' unlock state for the key. True tracks Finish, false tracks
        // a UserCancel failure, and the same value is passed to the caller's callback.
        var isUnlock = WJUtils.IsGetFreeUnlocked(getFreeLockKey);
        
        if(isUnlock)
        {
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Finish, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
        }
        else
        {
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Fail, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.UserCancel);
        }
        
        if (RewardCloseHandle!=null)
        {
            RewardCloseHandle(isUnlock);
        }
        // Cleared so the callback runs once per video.
        RewardCloseHandle = null;
        Time_Last_InsertAds = Time.realtimeSinceStartup;////插屏CD计算  关闭视频重新计算CD
        Debug.Log("$$$$$===OnRewardAdsClose: "+ getFreeLockKey + "==="+ WJUtils.IsGetFreeUnlocked(getFreeLockKey)+Time.realtimeSinceStartup+"==="+ Time_Last_InsertAds);
    }

    private void OnAdsClick(int action)
    {
        Debug.Log("$$$$$===OnAdsClick: "+ action);
        // Action codes 1, 2 and 3 map to banner, interstitial and rewarded clicks. Banner clicks
        // report a fixed type of 1 rather than a stored placement.
        if (action == 1)//banner
        {
            RenveVanHelper.TrackADS(EAdsType.banner.ToString(), (int)EActionType.Click, 1, RenveVanHelper.ADS_FAILED.None);
            EventTrackingHelper.TrackEvent("click banner");
        }
        else if (action == 2)//inter
        {
            RenveVanHelper.TrackADS(EAdsType.interstitial.ToString(), (int)EActionType.Click, (int)m_InsertType, RenveVanHelper.ADS_FAILED.None);
            EventTrackingHelper.TrackEvent("click inter");
        }
        else if (action == 3)//rewarded
        {
            RenveVanHelper.TrackADS(EAdsType.rewardedVideo.ToString(), (int)EActionType.Click, (int)m_RewardVideoType, RenveVanHelper.ADS_FAILED.None);
            EventTrackingHelper.TrackEvent("click rewarded");
        }
        else if (action == 4)
        {

        }
    }
}
