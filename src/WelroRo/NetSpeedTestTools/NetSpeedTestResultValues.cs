/*
 * Holds one network speed test result (elapsed time, megabytes downloaded, speed and a success
 * flag) and lets results be added and divided by a number, which is how an average over several
 * runs can be formed. Factory methods give all-zero results marked as failed or as successful.
 */
using UnityEngine;

namespace WelroRo.NetSpeedTestTools
{
	public class NetSpeedTestResultValues {

		public float timeTaken;
		public float dataDownloadedInMB;
		public float speedInMbps;
		public bool success = true;

		public NetSpeedTestResultValues(){
		}

		public NetSpeedTestResultValues(float timeTaken, float dataDownloadedInMB, float speedInMbps){
			this.success = true;
			this.timeTaken = timeTaken;
			this.dataDownloadedInMB = dataDownloadedInMB;
			this.speedInMbps = speedInMbps;
		}

		public static NetSpeedTestResultValues FailureValues(){
			NetSpeedTestResultValues netSpeedTestResultValues = new NetSpeedTestResultValues();
			netSpeedTestResultValues.success = false;
			netSpeedTestResultValues.timeTaken = netSpeedTestResultValues.dataDownloadedInMB = netSpeedTestResultValues.speedInMbps = 0;
			return netSpeedTestResultValues;
		}

		/// <summary>
		/// Gives a zero starting value for a running sum: because addition combines the success
		/// flags with AND, the total stays successful until a failed result is added.
		/// </summary>
		public static NetSpeedTestResultValues EmptyValues(){
			NetSpeedTestResultValues netSpeedTestResultValues = new NetSpeedTestResultValues();
			netSpeedTestResultValues.success = true;
			netSpeedTestResultValues.timeTaken = netSpeedTestResultValues.dataDownloadedInMB = netSpeedTestResultValues.speedInMbps = 0;
			return netSpeedTestResultValues;
		}

		/// <summary>
		/// A null operand throws. Example: speeds 20 and 30 sum to 50, and dividing by 2 gives 25.
		/// </summary>
		public static NetSpeedTestResultValues operator +(NetSpeedTestResultValues a, NetSpeedTestResultValues b){
			return new NetSpeedTestResultValues{
				success = a.success && b.success,
				timeTaken = a.timeTaken + b.timeTaken,
				dataDownloadedInMB = a.dataDownloadedInMB + b.dataDownloadedInMB,
				speedInMbps = a.speedInMbps + b.speedInMbps
			};
		}				

		/// <summary>
		/// Float division by zero gives infinity or NaN rather than throwing.
		/// </summary>
		public static NetSpeedTestResultValues operator /(NetSpeedTestResultValues a, float b){			
			return new NetSpeedTestResultValues{
				success = a.success,
				timeTaken = a.timeTaken / b,
				dataDownloadedInMB = a.dataDownloadedInMB / b,
				speedInMbps = a.speedInMbps / b
			};
		}				


		public override string ToString () {
			return "Success : " + success.ToString ()
				+ "\nTime taken : " + timeTaken.ToString ()
			    + "\nData Downloaded : " + dataDownloadedInMB.ToString ()
			    + "\nSpeed in MBps : " + speedInMbps.ToString ()
			    ;
		}
	}
}
