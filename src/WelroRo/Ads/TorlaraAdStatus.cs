	namespace WelroRo.Ads
	{
		/// <summary>
		/// Enumerates the different states which a Torlara ad can be in.
		/// </summary>
		public enum TorlaraAdStatus
		{
			/// <summary>
			/// An ad whose cache is no longer valid, usually due to cache expiry.
			/// </summary>
			Expired,
			/// <summary>
			/// An ad which has not been downloaded or has valid image and asset bundle caches.
			/// </summary>
			Valid,
			/// <summary>
			/// An ad which has been downloaded but does not have correct caches for use..
			/// </summary>
			Downloaded,
			/// <summary>
			/// An ad which has been downloaded and will display correctly.
			/// </summary>
			Cached
		}
	}
