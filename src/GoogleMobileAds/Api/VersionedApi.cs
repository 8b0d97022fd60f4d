/*
 * Declares a Gender enum, with Unknown as zero, and a NativeAdType enum.
 */
#region


#endregion

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male,
        Female
    }

    public enum NativeAdType
    {
        CustomTemplate
    }
}
