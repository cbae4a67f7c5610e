// Stand-ins for the analytics services (RenveVanHelper, EventTrackingHelper, AppsFlyerEventHelper),
// which can't be reached here: each prints the event it would send.
using System;

public class RenveVanHelper
{
    public enum ADS_FAILED
    {
        None,
        Cooldown,
        NetworkNotReachable,
        NotReady,
        UserCancel,
    }

    public static void TrackADS(string adsType, int action, int type, ADS_FAILED failed)
    {
        Console.WriteLine(string.Format("[Analytics] ADS {0} action={1} type={2} failed={3}", adsType, action, type, failed));
    }
}

public class EventTrackingHelper
{
    public static void TrackEvent(string eventName)
    {
        Console.WriteLine("[Analytics] event " + eventName);
    }
}

public class AppsFlyerEventHelper
{
    public static void StopTracking()
    {
        Console.WriteLine("[Analytics] AppsFlyer tracking stopped");
    }
}
