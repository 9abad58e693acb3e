/*
 * Holds settings for a speed test series: the download URL, how many failures are tolerated, how
 * many successful results to average, and how many seconds without progress end a single run.
 * Values are fixed at construction and read through getters. Default() uses the static defaults of
 * 3 failures, 5 results and 5 seconds.
 */
namespace WelroRo.NetSpeedTestTools
{
	public class NetSpeedTestOptions
	{
		/// <summary>
		/// Public and not readonly, so a change here affects every later call to Default().
		/// </summary>
		public static string defaultDownloadLink ="http://www.bing.com";
		static int defaultMaxFailCount = 3;
		static int defaultResultCountRequired = 5;
		static float defaultMaxStagnantTime = 5;

		string downloadLink;
		int maxFailCount;
		int requiredResultCount;
		float maxStagnantTime;

		/// <summary>
		/// valueSetsRequired is stored as RequiredResultCount; NetSpeedTest finishes only when its
		/// success count equals this exactly, so it needs to be at least 1.
		/// </summary>
		public NetSpeedTestOptions(string downloadLink,int maxFailCount,int valueSetsRequired,float maxStagnantTime)
		{
			this.downloadLink = downloadLink;
			this.maxFailCount = maxFailCount;
			this.requiredResultCount = valueSetsRequired;
			this.maxStagnantTime = maxStagnantTime;
		}

		public static NetSpeedTestOptions Default()
		{
			return new NetSpeedTestOptions (defaultDownloadLink, defaultMaxFailCount, defaultResultCountRequired,defaultMaxStagnantTime);
		}

		public string DownloadLink
		{
			get{ return downloadLink; }
		}

		public int MaxFailCount
		{
			get{ return maxFailCount; }
		}

		public int RequiredResultCount
		{
			get{ return requiredResultCount; }
		}

		public float MaxStagnantTime
		{
			get{ return maxStagnantTime; }
		}
	}
}
