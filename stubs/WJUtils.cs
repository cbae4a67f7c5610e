// Stand-in for the WJUtils ad SDK, which can't be had here: no ad network, no purchase. The host
// says whether a rewarded video is loaded; playing one always watches it to the end.
using System;
using System.Collections.Generic;

public class WJUtils
{
    public enum ChartboostLocation
    {
        LevelComplete,
    }

    public static Action onInterstitialStart;
    public static Action onInterstitialStop;
    public static Action<string, int> OnGetFreeRewardVideoStart;
    public static Action<string, int> OnGetFreeRewardVideoClose;
    /// <summary>Raised by the ad network on a click: 1 banner, 2 interstitial, 3 rewarded.</summary>
    public static Action<int> onAdsClick;

    /// <summary>Whether a rewarded video is loaded, set by the host.</summary>
    public static bool RewardVideoReady = true;
    private static readonly HashSet<string> m_UnlockedKeys = new HashSet<string>();

    public static void setGDPRAdsConsent(bool consent)
    {
        Console.WriteLine("[WJUtils] GDPR ads consent " + consent);
    }

    public static void ShowInterstitial(ChartboostLocation location)
    {
        Console.WriteLine("[WJUtils] interstitial at " + location);
        Raise(onInterstitialStart);
        Raise(onInterstitialStop);
    }

    public static bool IsGetFreeRewardVideoReady(bool showLoading, string getFreeLockKey)
    {
        return RewardVideoReady;
    }

    public static void PlayGetFreeRewardVideo(string getFreeLockKey, bool rewarded)
    {
        Console.WriteLine("[WJUtils] rewarded video " + getFreeLockKey);
        int reward = rewarded ? 1 : 0;
        if (OnGetFreeRewardVideoStart != null)
        {
            OnGetFreeRewardVideoStart(getFreeLockKey, reward);
        }
        m_UnlockedKeys.Add(getFreeLockKey);
        if (OnGetFreeRewardVideoClose != null)
        {
            OnGetFreeRewardVideoClose(getFreeLockKey, reward);
        }
    }

    public static bool IsGetFreeUnlocked(string getFreeLockKey)
    {
        return m_UnlockedKeys.Contains(getFreeLockKey);
    }

    private static void Raise(Action action)
    {
        if (action != null)
        {
            action();
        }
    }
}
