namespace WelroRo.Display
{
    /// <summary>
    /// Enumerates the different types of Torlara Ads that developers 
    /// can assign to the different positions in their game screens.
    /// </summary>
	public enum TorlaraAdDisplayMode
	{
        /// <summary>
        /// Developers can assign a position to a particular banner ad independently of all others.
        /// This will be used to override Torlara's default banner ad assignment process.
        /// </summary>
	    DeveloperAssigned,
        /// <summary>
        /// THis will let Torlara assign the banner ad to a default position which is optimal for that game.
        /// </summary>
		TorlaraCampaign,
	}
}
