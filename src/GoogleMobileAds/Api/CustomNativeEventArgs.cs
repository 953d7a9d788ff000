using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    // The event arguments passed when a CustomNativeTemplate ad is received.
    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
    
     /// <summary>
     /// Carries the message given when an ad fails to load.
     /// </summary>
     public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
