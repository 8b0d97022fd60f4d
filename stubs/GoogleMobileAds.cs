// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api), not the real SDK: only the three
// types that the interfaces in src/GoogleMobileAds name. Nothing loads ads here.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
