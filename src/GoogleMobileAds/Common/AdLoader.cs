/*
 * Ad loader client contract: LoadAd takes a request, and the outcome arrives as a failure event or
 * a custom-template-loaded event; NativeAdType lists one kind.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using System;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate,
    };
}
