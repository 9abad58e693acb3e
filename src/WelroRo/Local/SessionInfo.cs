using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelroRo.MiniJSON;

namespace WelroRo.Local
{
	/// <summary>
    /// Holds all the information pertaining to a session,where each session is identified by an unique identifier.
    /// A session has a collection of objects of type <b>LevelStats</b> which hold statistics associated
    /// with levels.
    /// </summary>
    [System.Serializable]
	public class SessionInfo
	{
		/// <summary>
		/// Kept private; it reaches output only through ToDictionary as "Game_ID".
		/// </summary>
		string gameID;
		/// <summary>
		/// The session identifier, which is the unique identifier of the device.
		/// </summary>
		public string identifier;
		/// <summary>The Google ad identifier.</summary>
		public string googleAdID;
		/// <summary>The device language.</summary>
		public string deviceLanguage;
		/// <summary>Stores one of mobile, personal computer, console.</summary>
		public string deviceType;
		/// <summary>The device model.</summary>
		public string deviceModel;
		/// <summary>The monile operating system used. Information logged by unity.</summary>
		public string os;
		/// <summary>Contains the level information.</summary>
		public List<LevelStats> levelStats;
        /// <summary>
        /// Contains the information regarding the version of the SDK used in the client.
        /// </summary>
        public string pluginVersion;

        /// <summary>
        /// Holds the network speed seen by netSpeedChecker at app launch 
        /// </summary>
        public string netSpeedInMbps;


        /// <summary>
        /// Initializes a new instance of the <see cref="WelroRo.SessionInfo"/> class.
        /// </summary>
        public SessionInfo ()
		{
			
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="WelroRo.SessionInfo"/> class by copying values from another object.
		/// </summary>
		/// <param name="s">Object from which to copy values.</param>
		public SessionInfo(SessionInfo s)
		{
			// levelStats is shared with the source, not copied, so changes through either object
			// show in both. pluginVersion and netSpeedInMbps are not copied.
			this.gameID = s.gameID;
			this.identifier =s.identifier;
			this.googleAdID=s.googleAdID;
			this.deviceLanguage=s.deviceLanguage;
			this.deviceType=s.deviceType;
			this.deviceModel=s.deviceModel;
			this.os=s.os;
			this.levelStats=s.levelStats;
			
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="WelroRo.SessionInfo"/> class for holding information about the device running the instance.
		/// </summary>
		public SessionInfo (string gameID)
		{

			this.gameID = gameID;

            // On platforms other than the Windows editor and Android, the device fields stay null
            // and only levelStats is set.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                identifier = "dummyIdentifier";
                googleAdID = "dummyID";
                deviceLanguage = "dummyEnglish";
                deviceType = "dummyHandset";
                deviceModel = "dummyLaptop";
                os = "dummyWindows";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                identifier = SystemInfo.deviceUniqueIdentifier;
                googleAdID = "dummyGoogleAdID";
                try
                {
                    deviceLanguage = new AndroidJavaClass("java.util.Locale").CallStatic<AndroidJavaObject>("getDefault").Call<string>("getLanguage");
                }
                catch
                {
                    // "**" stands in when the Java locale lookup throws.
                    deviceLanguage = "**";
                }
                deviceType = SystemInfo.deviceType.ToString();
                deviceModel = SystemInfo.deviceModel;
                os = SystemInfo.operatingSystem;
            }
            levelStats = new List<LevelStats>();
		}

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="WelroRo.SessionInfo"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="WelroRo.SessionInfo"/>.</returns>
        public override string ToString()
		{
			string descriptionString =  "Identifier : " + identifier + " Google Ad ID :"
				+ googleAdID + " Device Language : " + deviceLanguage + " Device Type : " + deviceType + " Device Model : "
                + deviceModel + " OS : " + os;



			// Throws if levelStats is null, which happens after the parameterless constructor.
			for (int i = 0; i < levelStats.Count; i++)
			{
				descriptionString = descriptionString + "Level Stats : " + levelStats[i].ToString() + " ";
			}

			return descriptionString;
		}

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="WelroRo.SessionInfo"/> instance in a JSON format.
        /// </summary>
        /// <returns>A JSON <see cref="System.String"/> that represents the current <see cref="WelroRo.SessionInfo"/> instance.</returns>
        public string ToJSON()
        {
            return Json.Serialize(ToDictionary());
        }

        /// <summary>
        /// Returns a <see cref="Dictionary"/> that represents the current <see cref="WelroRo.SessionInfo"/> instanc.
        /// </summary>
        /// <returns>A <see cref="Dictionary"/> that represents the current <see cref="WelroRo.SessionInfo"/> instanc.</returns>
        public Dictionary<string,object> ToDictionary()
        {
            // These keys are the serialized record format; pluginVersion and netSpeedInMbps are
            // left out.
            var sessionParamsDict = new Dictionary<string, object>();
            sessionParamsDict.Add("IMEI", identifier);
            sessionParamsDict.Add("Game_ID", gameID);
            sessionParamsDict.Add("googleId", googleAdID);
            sessionParamsDict.Add("deviceLanguage", deviceLanguage);
            sessionParamsDict.Add("Device_Type", deviceType);
            sessionParamsDict.Add("Device_Model", deviceModel);
            sessionParamsDict.Add("OS", os);
            // The list is stored as is, so Json.Serialize must be able to handle LevelStats items.
            sessionParamsDict.Add("sessions", levelStats);
            return sessionParamsDict;
        }
    }
}
