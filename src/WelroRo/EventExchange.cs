/*
 * Static relay for two events: TorlaraAdDownloaded passes an ad to OnTorlaraAdDownloaded, and
 * QuitGame raises OnGameQuit, which TorlaraMonitor subscribes to. Without subscribers, each call
 * does nothing.
 */
using WelroRo;
using WelroRo.Ads;

namespace WelroRo
{
	public class EventExchange
	{
		public delegate void TorlaraAdDownloadHandler (TorlaraAd ad);
		public static event TorlaraAdDownloadHandler OnTorlaraAdDownloaded;

		public static void TorlaraAdDownloaded(TorlaraAd ad)
		{
			if (OnTorlaraAdDownloaded!= null)
			{
				OnTorlaraAdDownloaded (ad);
			}
		}

		public delegate void GameQuitHandler();
		public static event GameQuitHandler OnGameQuit;

		public static void QuitGame()
		{
			if (OnGameQuit != null)
			{
				OnGameQuit ();
			}
		}
	}
}
