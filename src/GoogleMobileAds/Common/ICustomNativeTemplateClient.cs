/*
 * Contract for reading a custom native template ad: its template id, asset names, text and image
 * bytes by key, and click and impression reporting.
 */
#region

using System.Collections.Generic;

#endregion

namespace GoogleMobileAds.Common
{
    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }
}
