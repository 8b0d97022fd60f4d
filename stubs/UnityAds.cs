// Stand-in for Unity Ads (UnityEngine.Advertisements), not the real service: a video is ready
// unless the host or a test says otherwise, and showing it ends at once with the result the host or
// a test chose (Finished by default), passed to ShowOptions.resultCallback.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Whether a video is ready to show (for the host and tests; default true).</summary>
        public static bool Ready = true;

        /// <summary>How the next shown video ends (for the host and tests; default Finished).</summary>
        public static ShowResult NextResult = ShowResult.Finished;

        /// <summary>Placements shown, in order (null for the default one) (for the host and tests).</summary>
        public static readonly List<string> Shown = new List<string>();

        public static bool IsReady(string placementId)
        {
            return Ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = ShowResult.Failed;
            if (Ready)
            {
                Shown.Add(placementId);
                result = NextResult;
            }
            Debug.Log("Unity Ads video " + (placementId ?? "(default)") + ": " + result);
            if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
        }
    }
}
