	namespace WelroRo.Ads
	{
		/// <summary>
		/// Enumerates different types of <b>Torlara</b> ads.
		/// </summary>
		public enum TorlaraAdTextureType
		{
			/// <summary>
			/// An ad with an opaque background image to displayed as is.
			/// </summary>
			Opaque,
			/// <summary>
			/// An ad with a transparent background.
			/// </summary>
			Transparent
		}
	}
