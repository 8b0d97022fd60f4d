// Stand-in for the Vungle SDK for Unity (Vungle, AdFinishedEventArgs), not the real SDK: an ad is
// available unless the host or a test says otherwise, and playAd ends at once, raising
// onAdFinishedEvent (a completed view unless the host or a test chose otherwise).
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool IsCompletedView;
}

public class Vungle
{
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    /// <summary>Whether an ad is available (for the host and tests; default true).</summary>
    public static bool AdvertAvailable = true;

    /// <summary>Whether the user watches the next ad to its end (for the host and tests; default true).</summary>
    public static bool CompleteNextView = true;

    /// <summary>How many ads were played (for the host and tests).</summary>
    public static int PlayCount;

    public static bool isAdvertAvailable()
    {
        return AdvertAvailable;
    }

    public static void playAd()
    {
        if (!AdvertAvailable) return;
        PlayCount++;
        AdFinishedEventArgs args = new AdFinishedEventArgs
        {
            IsCompletedView = CompleteNextView,
        };
        Debug.Log("Vungle ad played, completed view: " + args.IsCompletedView);
        if (onAdFinishedEvent != null) onAdFinishedEvent(args);
    }
}
