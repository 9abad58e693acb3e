/*
 * Measures network speed by running single downloads through NetSpeedTestExecutor until
 * RequiredResultCount of them succeed, then reports their average through the callback. Failed
 * runs are retried until the number of failures reaches MaxFailCount, at which point FailureValues
 * is reported instead. Each retry is a recursive StartTest call made from inside the previous
 * run's callback. The attempt and success counters are static and are cleared only by Reset, so
 * Reset should precede each new series.
 */
namespace WelroRo.NetSpeedTestTools
{
	public class NetSpeedTest
	{
		public static readonly NetSpeedTest Instance = new NetSpeedTest ();

		NetSpeedTestExecutor speedTestExecutor;
		/// <summary>
		/// Running total of successful results, divided by RequiredResultCount once enough
		/// successes have been collected.
		/// </summary>
		NetSpeedTestResultValues resultValueSum = NetSpeedTestResultValues.EmptyValues ();
		static int attempts;
		static int resultCount;

		public static void Reset()
		{
			attempts=resultCount=0;
		}

		public void StartTest(NetSpeedTestOptions netSpeedTestOptions,SpeedTestResult resultCallback)
		{
			// Every run counts as an attempt, successful ones included; the MaxFailCount check below
			// counts only the failed ones, attempts less successes.
			attempts++;
			// A new executor per attempt, so each run starts with its own WebClient and progress
			// state.
			speedTestExecutor = new NetSpeedTestExecutor ();	
			speedTestExecutor.TestUsing (netSpeedTestOptions.DownloadLink, netSpeedTestOptions.MaxStagnantTime,new SpeedTestResult
			{
				resultValues = (NetSpeedTestResultValues result) =>
				{	
					if(result.success)
					{
						resultCount++;
						NetSpeedTestResultValues currentResultValues = new NetSpeedTestResultValues(result.timeTaken,result.dataDownloadedInMB,result.speedInMbps);
						resultValueSum+=currentResultValues;
						TorlaraConsole.Log("Results received: " + currentResultValues.ToString());
						int requiredResultCount = netSpeedTestOptions.RequiredResultCount;
						// Requires an exact match; with the default of 5, the fifth success
						// divides the accumulated sum by 5 and reports the average.
						if(resultCount==requiredResultCount)
						{
							NetSpeedTestResultValues averageValues = resultValueSum/requiredResultCount;
							TorlaraConsole.Log("Average test metrics : " + averageValues.ToString());
							resultCallback.resultValues(averageValues);
						}
						else
						{
							StartTest(netSpeedTestOptions,resultCallback);
						}
					}
					else
					{
						// With MaxFailCount 3 and no successes, the first two failures (attempts 1
						// and 2) retry, and the third makes 3 < 3 false, so failure is reported.
						if(attempts-resultCount<netSpeedTestOptions.MaxFailCount)
						{
							StartTest(netSpeedTestOptions,resultCallback);
						}
						else
						{
							TorlaraConsole.Log("Failed after " + netSpeedTestOptions.MaxFailCount + " attemps");
							resultCallback.resultValues(NetSpeedTestResultValues.FailureValues());
						}
					}

				}
			});
		}
	}
}
