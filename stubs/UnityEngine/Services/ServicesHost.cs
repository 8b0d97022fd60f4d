// Stand-in for the Unity engine API (not the real engine): the hooks the engine core calls into
// the service part (PlayerPrefs, Resources, WWW, device settings).
namespace UnityEngine
{
    internal static class ServicesHost
    {
        /// <summary>
        /// A simulated app restart for the services: the PlayerPrefs cache is dropped (the next
        /// access reloads PlayerPrefs.txt), loaded prefabs are forgotten, requests in flight are no
        /// longer waited for, and device settings return to their defaults.
        /// </summary>
        public static void Reset()
        {
            PlayerPrefs.ResetServices();
            Resources.ResetServices();
            WWW.ForgetAll();
            Application.ResetServices();
            Screen.ResetServices();
            QualitySettings.ResetServices();
        }

        /// <summary>Blocks until every WWW request in flight has finished (at most about 15 s).</summary>
        public static void WaitWww()
        {
            WWW.WaitAll();
        }
    }
}
