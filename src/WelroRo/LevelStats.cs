/*
 * Collects one level's ad viewing figures in seven slots indexed by ad display id. Each slot holds
 * summed view seconds, a campaign name and a combined "name>seconds" string. These are serialized
 * to JSON through MiniJSON together with the level number, the play time and the session time.
 */
using System.Collections.Generic;

namespace WelroRo
{
	public class LevelStats
	{
		public System.DateTime currentTime;
		public int levelId;
		public float[] adDisplayViewDurations;
		public string[] adDisplayCampaignNames;
		public string[] adDisplayFigures;
		public float levelPlayDuration;

		public LevelStats()
		{
			// An id outside 0 to 6 makes AddStatsFromDisplayLifetimeValues throw, because it
			// indexes these arrays directly.
			this.adDisplayViewDurations = new float[7];

			for (int count = 0; count < 7; ++count)
			{
				adDisplayViewDurations [count] = 0.0f;
			}
				
			this.adDisplayCampaignNames = new string[7];
			for (int count=0; count<this.adDisplayCampaignNames.Length; ++count)
			{
				this.adDisplayCampaignNames [count] = "devAssignedTexture";
			}

			// Figures stay null until a viewed display is added, so until then ToDictionary writes
			// null for every t_PO_ key.
			this.adDisplayFigures = new string[7];
		}

		public void AddStatsFromDisplayLifetimeValues(TorlaraAdDisplayValues adDisplayValues)
		{
			if (adDisplayValues.displayDuration == 0.0f)
			{
				//ad display was not viewed for a single frame
				return;
			}

			switch (adDisplayValues.mode)
			{
			case WelroRo.Display.TorlaraAdDisplayMode.TorlaraCampaign:
				// Only campaign-mode displays replace the default name in their slot.
				this.adDisplayCampaignNames [adDisplayValues.id] = Torlara.Instance.GetTorlaraAdByIndex (adDisplayValues.id).CampaignName;
				break;
			}

			// Rounds through "0.##": 3.456 becomes "3.46", which parses to 3.46, and a duration
			// under 0.005 becomes "0".
			this.adDisplayViewDurations [adDisplayValues.id] += float.Parse (adDisplayValues.displayDuration.ToString ("0.##"));
		
			// All seven figures are rebuilt on each call, so an unviewed slot reads
			// "devAssignedTexture>0".
			for (int count = 0; count < this.adDisplayViewDurations.Length; ++count)
			{
				this.adDisplayFigures [count] = this.adDisplayCampaignNames [count] + ">" + this.adDisplayViewDurations [count];
			}
		}

		public override string ToString ()
		{
			return this.ToJSON ();
		}

		public string ToPrettyString()
		{
			TorlaraConsole.Log (".ToStringPretty() not written yet. Returning .ToJSON()");
			return this.ToJSON ();
		}

		public string ToJSON()
		{
			return WelroRo.MiniJSON.Json.Serialize (this.ToDictionary ());
		}

		private Dictionary<string, object> ToDictionary()
		{
			Dictionary<string,object> serialized = new Dictionary<string, object>();

			// Milliseconds built from whole seconds: 1500000000 s becomes "1500000000000", and
			// ToUnixTime has already rounded away any fraction of a second.
			serialized.Add ("DT_Stamp", (WelroRo.Utils.TorlaraTime.ToUnixTime (this.currentTime)*1000).ToString ());

			serialized.Add ("GPT", this.levelPlayDuration.ToString ());

			serialized.Add ("LevelNumber", this.levelId.ToString ());

			for (int count = 0; count < 7; ++count)
			{
				serialized.Add ("t_PO_" + (count + 1), this.adDisplayFigures [count]);
			}

			// Stored as a float, unlike the string values above.
			serialized.Add ("sessionDuration", TorlaraMonitor.Instance.SessionDuration);

			return serialized;
		}
	}
}
