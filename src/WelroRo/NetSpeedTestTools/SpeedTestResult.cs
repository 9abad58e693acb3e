/*
 * Holds the callback that receives NetSpeedTestResultValues, used both by NetSpeedTest and by each
 * executor run.
 */
using System;

namespace WelroRo.NetSpeedTestTools
{
	public class SpeedTestResult
	{
		public Action<NetSpeedTestResultValues> resultValues;
	}
}
