using System.IO;
using UnityEngine;
namespace WelroRo.Local
{
	/// <summary>
    /// Maintains all the paths used by Persistent storage system 
    /// in the WelroRo SDK.
    /// </summary>
	public class TorlaraLocalPaths
	{
        ///This path holds the main directory which is used for other paths ahead.
        public static string mainDirectory;

        ///This path holds the external torlara directory to which all Torlara files are written.
        public static string torlaraDirectory;
		/// <summary>
		/// Local path to assets for Hermes.
		/// </summary>
		public static string hermesDirectory; 
		/// <summary>
		/// Local path to assets for Prophet.
		/// </summary>
		public static string prophetDirectory;

        /// <summary>
        /// Local path to the data for the stub included in the SDK.
        /// </summary>
        public static string stubServerDirectory;

        /// <summary>
        /// The local path to the offline DB file for session stats.
        /// </summary>
        public static string dataPath;

        /// <summary>
        /// The local path to the log file for Torlara.
        /// </summary>
        public static string logPath;



        /// <summary>
        /// Once set, the paths stay fixed, so a later call with a different gameID still uses the
        /// directories built from the first gameID.
        /// </summary>
        static bool isInit = false;

        /// <summary>
        /// Ensures that the neccesary structure to hold all the files in the TorlaraSocial system.
        /// Call this function atleast once before accessing anything to do with I/O.
        /// </summary>
        public static void EnsureLocalStructure(string gameID)
		{
            if (!isInit)
            {
                Init(gameID);

            }

			// Each call recreates any directory removed since the last call. The stub server
			// folder is never created here.
			EnsureDirectory(torlaraDirectory);
			EnsureDirectory(hermesDirectory);
            EnsureDirectory(prophetDirectory);
			
		}

	

        /// <summary>
        /// Checks if this directory exists and creates it otherwise.
        /// </summary>
        /// <param name="directoryPath">Directory path.</param>
         static void EnsureDirectory(string directoryPath)
        {
            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }
        }

        /// <summary>
        /// Every path ends with a slash, so file names can be appended directly, e.g.
        /// persistentDataPath/game/torlara/prophet/game.txt.
        /// </summary>
        static void Init(string gameID)
        {
            
			mainDirectory = UnityEngine.Application.persistentDataPath + "/";
			torlaraDirectory = mainDirectory + gameID + "/torlara" + "/";
            hermesDirectory = torlaraDirectory + "hermes/";
            prophetDirectory = torlaraDirectory + "prophet/";
            stubServerDirectory=torlaraDirectory + "stubServer/";

          
			dataPath = prophetDirectory + gameID+".txt";
			logPath = torlaraDirectory + "logs.txt";

            isInit = true;

        }


	}
}
