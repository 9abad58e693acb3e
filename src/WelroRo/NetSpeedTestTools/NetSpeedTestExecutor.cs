/*
 * Runs one timed download and reports its size, duration and speed through a SpeedTestResult
 * callback. TestUsing resets state, attaches WebClient event handlers and starts an asynchronous
 * download; the handlers record bytes received and set isDone with completionResults.
 * AssertProgress, wrapped in a Task and yielding WaitForSeconds(1), polls once a second: it
 * delivers the stored result when done, or fails once no new bytes have arrived for
 * maxStarvationTime checks in a row. TerminateResources then stops the poll and disposes the
 * client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

namespace WelroRo.NetSpeedTestTools
{
	public class NetSpeedTestExecutor
	{
		WebClient webClient;
		Task assertProgressTask;
		double bytesDownloaded;

		DateTime testStartTime;
		DateTime testEndTime;

		float stagnantTime;
		float maxStarvationTime;

		SpeedTestResult resultCallback;
		NetSpeedTestResultValues completionResults;

		bool isDone;

		public void TestUsing(string url,float maxStagnantTime,SpeedTestResult resultCallback)
		{
			this.resultCallback = resultCallback;
			maxStarvationTime = maxStagnantTime;
			PrepareForTest();
			SetupListeners();
			StartTestDownload(url);
		}


		void PrepareForTest()
		{
			bytesDownloaded = 0;
			stagnantTime = 0;
			isDone = false;
			webClient = new WebClient();
			// A default DateTime is a placeholder; the actual start time is set right after the
			// asynchronous request is issued.
			testStartTime = new DateTime();
			assertProgressTask = new Task(AssertProgress(), false);
		}

		void SetupListeners()
		{
			webClient.DownloadDataCompleted += DownloadDataCompleted;
			webClient.DownloadProgressChanged += DownloadProgressChanged;

			webClient.Disposed += Disposed;
		}

		void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			// BytesReceived is cumulative, so the poll loop detects stagnation by comparing
			// totals.
			bytesDownloaded = e.BytesReceived;
		}

		void DownloadDataCompleted(object sender, System.Net.DownloadDataCompletedEventArgs e)
		{
			if (e.Error == null) 
			{
				testEndTime = DateTime.Now;
				// Converts bytes to binary megabits, for example 2,621,440 bytes × 8 / 1,048,576 =
				// 20; the multiplication by 8 is done in int arithmetic.
				float sizeDownloaded = (e.Result.Length) * 8 / (1024.0f * 1024);
				float timeTaken = (float)(testEndTime-testStartTime).TotalMilliseconds/1000;
				// 20 megabits over 4 seconds gives 5 Mbps.
				float speedInMbps = sizeDownloaded / timeTaken;
				isDone = true;
				completionResults = new NetSpeedTestResultValues (timeTaken, sizeDownloaded, speedInMbps);
			} 
			else 
			{
				completionResults=NetSpeedTestResultValues.FailureValues ();
				isDone = true;
			}
		}

		/// <summary>
		/// Disposing the client in TerminateResources raises this event, which clears isDone and
		/// replaces the stored result with failure values.
		/// </summary>
		void Disposed(object sender,EventArgs e)
		{
			isDone = false;
			completionResults=NetSpeedTestResultValues.FailureValues ();
		}

		void StartTestDownload(string url)
		{
			// The watchdog starts before the request; a call that throws reports the failure and
			// stops it.
			assertProgressTask.Start ();
			try {
				webClient.DownloadDataAsync (new Uri (url));
				testStartTime = DateTime.Now;
			} catch (Exception e) 
			{
				// Reached when the request cannot be started, for example when new Uri throws on a
				// malformed url; the failure is reported here, not by the poll loop.
				TorlaraConsole.Log ("Offline, failed");
				resultCallback.resultValues (NetSpeedTestResultValues.FailureValues ());
				TerminateResources ();
			}
		}

		IEnumerator AssertProgress()
		{
			double lastBytesDownloaded = 0;
			while (true) 
			{
				yield return new WaitForSeconds (1);

				if (isDone) 
				{
					resultCallback.resultValues (completionResults);
					TerminateResources ();
				} 
				else 
				{
					// Any change in bytes resets the count; with maxStagnantTime 5, five
					// consecutive one-second checks with no new bytes end the test with failure.
					if (bytesDownloaded == lastBytesDownloaded) 
					{
						stagnantTime++;
						TorlaraConsole.Log ("Download starving for : " + stagnantTime + " seconds");
						if (stagnantTime >= maxStarvationTime) 
						{
							resultCallback.resultValues (NetSpeedTestResultValues.FailureValues ());
							TerminateResources ();
						}
					} 
					else 
					{
						stagnantTime = 0;
						TorlaraConsole.Log ("Downloaded : " + (float)bytesDownloaded / 1000 + " KB");
					}

					lastBytesDownloaded = bytesDownloaded;
				}
			}
		}

	
		void TerminateResources()
		{
			// Stop is called only while the task is running; the WebClient is disposed in every
			// case.
			if (assertProgressTask != null && assertProgressTask.Running) {

				assertProgressTask.Stop ();
			}
			webClient.Dispose ();
		}
	}
}
