/*
 * Contract for starting the ads SDK with an app id and for setting the app's audio volume and
 * mute.
 */
#region

#endregion

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);
    }
}
