namespace GoogleMobileAds.Api {
    using System;

    // Stores information for Ad failed to load Events in Unity.
    public class AdFailedToLoadEventArgs : EventArgs {

        /// Gets or sets the message.
        public string Message { get; set; }
    }
}
