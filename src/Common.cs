using UnityEngine;

public class Common
{
    /// <summary>Has the ad SDK show its interstitial at the location when show is set. The SDK
    /// caches the next one by itself, so cache asks nothing more of it.</summary>
    public static void ShowChartBoost(bool show, bool cache, WJUtils.ChartboostLocation location)
    {
        if (show)
        {
            WJUtils.ShowInterstitial(location);
        }
    }

    /// <summary>Plays the clip named "Group:name", kept as Resources/Sound/Group/name.</summary>
    public static void PlaySoundEffect(string name)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name.Replace(':', '/'));
        AudioSource.PlayClipAtPoint(clip, Vector3.zero);
    }
}
