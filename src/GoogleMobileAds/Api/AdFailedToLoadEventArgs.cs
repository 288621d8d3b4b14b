using System;

namespace GoogleMobileAds.Api
{
    // Class for passing AdFailedToLoad events.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Filled in by whoever raises the event before handlers read it.
        /// </summary>
        public string Message { get; set;}
    }
}
