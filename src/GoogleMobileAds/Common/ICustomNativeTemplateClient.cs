/*
 * Native template client: reads the template id, text and image bytes by asset key, lists asset
 * names, and reports clicks and impressions.
 */
using GoogleMobileAds.Common;
using System.Collections.Generic;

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
