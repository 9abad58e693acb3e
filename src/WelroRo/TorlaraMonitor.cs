/*
 * Persistent singleton MonoBehaviour that counts level and session play time and follows the
 * current level's ad displays. Displays register once on creation and again, with a snapshot, on
 * destruction. When the two counts match, the destroy scenario decides the next step: 0 files a
 * LevelStats with Torlara and resets for the next level, 1 also ends the session without quitting,
 * and 2 ends it with quitting. The pause and quit handlers end the session themselves only while
 * no display is registered, and a quit also starts a three-second timer that forces the quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using WelroRo.Display;

namespace WelroRo
{
	public class TorlaraMonitor : MonoBehaviour
	{
		private static LevelStats levelStats;

		private List<TorlaraAdDisplay> displaysRegistered;
		private List<TorlaraAdDisplayValues> adDisplayValues;

		private int loadedLevel;

		private float levelPlayDuration;
		private float sessionDuration;

		private Task updaterTask;
		private Task quitTimeoutTask;

		private bool terminated;

		private bool subscribedToQuit;

		private static TorlaraMonitor instance;
		public static TorlaraMonitor Instance
		{
			get
			{
				if (instance == null)
				{
					// An existing monitor in the scene is reused before a new "torlaraMonitor"
					// object is made. LevelStats reads SessionDuration through this property, so
					// that read can create one.
					instance = FindObjectOfType (typeof(TorlaraMonitor)) as TorlaraMonitor;

					if (instance == null)
					{
						instance = new GameObject ("torlaraMonitor").AddComponent<TorlaraMonitor> ();
					}
				}
				return instance;
			}
		}

		public void Create()
		{
		}

		void Start()
		{
			Init ();
		}

		private void Init()
		{
			// Keeps the monitor, and the session time it adds up, across scene loads.
			DontDestroyOnLoad (this.gameObject);

			// The flag keeps a repeated Init from adding HandleOnGameQuit twice.
			if (!this.subscribedToQuit)
			{
				EventExchange.OnGameQuit += HandleOnGameQuit;
				this.subscribedToQuit = true;
			}

			this.loadedLevel = Application.loadedLevel;

			StartUpdater ();
		}

		private void StartUpdater()
		{
			// Frequency 10 means a tick every 0.1 s.
			this.updaterTask = new Task (Updater (10), false);
			this.updaterTask.Start ();
		}

		private IEnumerator Updater(float frequency)
		{
			// A frequency of 10 gives a 0.1 s step. Each tick adds the time since the previous
			// one, since WaitForSeconds waits at least that long.
			float duration = 1/frequency;
			float lastTime = Time.time;

			while (true) 
			{
				// Once Torlara.DoQuit is set, the loop ends and play time stops accumulating.
				if (Torlara.DoQuit)
				{
					TorlaraConsole.Log ("Quit_TorlaraEnds");

					Application.Quit ();

					break;
				}

				// ResetMonitor zeroes only levelPlayDuration, so sessionDuration keeps growing
				// across levels.
				this.levelPlayDuration += Time.time - lastTime;

				this.sessionDuration += Time.time - lastTime;

				lastTime = Time.time;
				yield return new WaitForSeconds (duration);
			}
		}

		private IEnumerator QuitTimoutTask()
		{
			yield return new WaitForSeconds (3.0f);
			Torlara.Instance.ForceQuit ();
		}

		private void OnApplicationPause(bool pause)
		{
			// The session is ended, without quitting, only when the app goes to the background
			// before termination and while no display is registered in this level.
			if (!pause || terminated || displaysRegistered != null)
			{
				return;
			}

			TorlaraConsole.Log ("No ad objects on scene");

			Torlara.Instance.OnSessionEnd (false);
		}

		private void HandleOnGameQuit()
		{
			// Should the session's end not quit the game within three seconds, ForceQuit does.
			this.quitTimeoutTask = new Task (QuitTimoutTask ());

			if (terminated || displaysRegistered != null)
			{
				return;
			}

			TorlaraConsole.Log ("No ad objects on scene");

			Torlara.Instance.OnSessionEnd (true);
		}

		private void ResetMonitor()
		{
			// This point is reached only after CheckIfAllAdDisplaysDestroyed has read both lists,
			// so neither is null. Nulling them lets the next level's registrations start fresh
			// lists.
			this.displaysRegistered.Clear ();
			this.displaysRegistered = null;

			this.adDisplayValues.Clear ();
			this.adDisplayValues = null;

			this.levelPlayDuration = 0.0f;
		}

		public void RegisterAdDisplayOnCreate(TorlaraAdDisplay display)
		{
			if (display == null)
			{
				return;
			}

			if (displaysRegistered == null)
			{
				displaysRegistered = new List<TorlaraAdDisplay> ();
			}

			// There is no duplicate check, so a display registered twice needs two snapshots
			// before the level counts as finished.
			displaysRegistered.Add (display);
		}

		public void RegisterAdDisplayOnDestroy(TorlaraAdDisplay display, int destroyScenario)
		{
			if (adDisplayValues == null)
			{
				adDisplayValues = new List<TorlaraAdDisplayValues> ();
			}

			// The snapshot is taken now, so it carries the display's final duration.
			adDisplayValues.Add (TorlaraAdDisplayValues.FromTorlaraAdDisplay (display));

			if (CheckIfAllAdDisplaysDestroyed ())
			{
				OnAllAdDisplaysDestroyed (destroyScenario);
			}
		}

		private bool CheckIfAllAdDisplaysDestroyed()
		{
			// Compares counts only: three displays created and three snapshots taken means
			// finished, whichever displays they came from.
			return displaysRegistered.Count == adDisplayValues.Count;
		}

		private void OnAllAdDisplaysDestroyed(int destroyScenario)
		{
			// Refreshed so the stats carry the level that was active when its last display went
			// away.
			this.loadedLevel = Application.loadedLevel;

			switch(destroyScenario)
			{
			case 0:
				TorlaraConsole.Log ("Scene change/close");

				this.GenerateLevelStats ();
				Torlara.Instance.AddLevelStats (levelStats);

				ResetMonitor ();
				break;

			case 1:
				TorlaraConsole.Log ("Game in background.");

				// Set first, so the pause and quit handlers do not end the session a second time.
				this.terminated = true;

				this.TorlaraSessionTermination (doQuit:false);
				break;

			case 2:
				this.terminated = true;

				TorlaraConsole.Log ("Level monitor quits");

				this.TorlaraSessionTermination (doQuit:true);
				break;
			}
		}

		public float SessionDuration
		{
			get
			{
				return sessionDuration;
			}
		}

		private void TorlaraSessionTermination(bool doQuit)
		{
			TorlaraConsole.Log ("Monitor Begins Game Termination");

			this.OnTerminate ();

			Torlara.Instance.OnSessionEnd (doQuit);
		}

		private void OnTerminate()
		{
			this.GenerateLevelStats ();
			Torlara.Instance.AddLevelStats (levelStats);

			this.ResetMonitor ();
		}

		/// <summary>
		/// Snapshots that share an id add up: two for id 2, with 1.2 and 0.8 seconds, give slot 2 a
		/// total of 2.0.
		/// </summary>
		private void GenerateLevelStats()
		{
			if (adDisplayValues == null)
			{
				return;
			}

			levelStats = new LevelStats ();

			for (int count = 0; count < adDisplayValues.Count; ++count)
			{
				if (adDisplayValues [count] != null)
				{
					levelStats.AddStatsFromDisplayLifetimeValues (adDisplayValues [count]);
				}
				else
				{
					TorlaraConsole.Log ("UNEXPECTED_ERROR : Ad display values not created. Is there no Torlara Ad display on the scene?");
				}
			}

			levelStats.currentTime = System.DateTime.UtcNow;

			levelStats.levelId = loadedLevel;

			levelStats.levelPlayDuration = levelPlayDuration;
		}
	}
}
