/*
 * Runs one ad SDK session through a single shared Torlara object. Init records the game ID and
 * builds session state and helper objects. It then measures network speed to choose an offline,
 * low-bandwidth or high-bandwidth mode. That mode decides whether stored offline stats are
 * uploaded and whether the ad campaign comes from the server or from files saved on the device.
 * Level results added through AddLevelStats are kept as JSON, and OnSessionEnd either writes them
 * locally or posts them from a background thread. The static flags isDone, doQuit and saved carry
 * end-of-session state to QuitGame, ForceQuit and the DoQuit accessor.
 */
using UnityEngine;
using WelroRo.Ads;
using WelroRo.Local;
using WelroRo.Remote;
using WelroRo.Remote.Internal;
using WelroRo.NetSpeedTestTools;
using System.IO;
using System.Threading;
using System;

namespace WelroRo
{
    public class Torlara
    {
        #region FIELDS
        /// <summary>
        /// Set once by Init and passed to session info, local paths and ad requests.
        /// </summary>
        private string gameID;
        private TorlaraMode torlaraMode;
        /// <summary>
        /// Created in Init, so AddLevelStats and OnSessionEnd expect Init to have run first.
        /// </summary>
        private SessionInfo sessionInfo;
        /// <summary>
        /// Rebuilt from sessionInfo after every AddLevelStats call and null until the first level
        /// is added; an empty value makes the end-of-session upload send nothing.
        /// </summary>
        private string sessionInfoJSON;
        private TorlaraCampaign campaign;
        public NetSpeedTestWrapper netSpeedTestResource;
        private OracleExecutor oracleExecutor;
        private HermesResource hermesResource;
        /// <summary>
        /// Holds the thread started by OnSessionEnd so the upload callback can abort, join and
        /// clear it.
        /// </summary>
        private Thread sessionUploadThread;
        private bool isInit;
        /// <summary>
        /// Set only after a campaign passes HandleInconsistencyIssues and its download starts;
        /// QuitGame reads it to choose between broadcasting a quit and quitting directly.
        /// </summary>
        private bool hasCampaign;
        private static Torlara instance;

        /// <summary>
        /// Only speeds strictly above this value count as high bandwidth; a result exactly equal to
        /// it is treated as low bandwidth.
        /// </summary>
        float minNetSpeedRequired = 0.192f;
        private static string version = "4.1.8";
        private static string contactEmail = "info@studio.example";
        private static string githubURL = "http://www.github.com/example-studio";
        /// <summary>
        /// Static end-of-session flags shared by the instance methods and the static QuitGame.
        /// </summary>
        private static bool doQuit = false;
        public static bool isDone = false;
        /// <summary>
        /// Because this flag is static and never reset, SaveSessionInfo writes at most once per
        /// process.
        /// </summary>
        private static bool saved = false;

        #endregion

        #region PROPERTIES
        /// <summary>
        /// Created on first access; Init still has to be called on it before the session has any
        /// state.
        /// </summary>
        public static Torlara Instance
        {
            get
            {
                if (instance == null)
                    instance = new Torlara();

                return instance;
            }
        }
        #endregion

        #region PRIVATE METHODS

        #region Init
        public void Init(string gameID)
        {
            // A second Init call only logs and returns, so game ID, session info and mode stay as
            // set by the first call.
            if (isInit)
            {
                TorlaraConsole.Log("Torlara already initialized");
                return;
            }

            isInit = true;

            TorlaraConsole.Log("Torlara Inititializing with ID " + gameID + ". The SDK version is " + version);

            // Keeps the app from running while it is unfocused.
            Application.runInBackground = false;

            this.gameID = gameID;
            // Session info is created first; the helper objects and local folders follow, and the
            // speed test starts only after the local folder structure is ensured.
            CreateSessionInfo();
            CreateTorlaraCache();
            CreateTorlaraMonitor();
            AssertLocalDirectoryStructure();
            // The speed test callback sets torlaraMode and decides which campaign source is used.
            AssertMinNetSpeed();
        }


        void CreateSessionInfo()
        {
            sessionInfo = new SessionInfo(gameID);
        }

        void CreateTorlaraCache()
        {
            new GameObject("TorlaraCache").AddComponent<TorlaraCache>();
        }

        void CreateTorlaraMonitor()
        {
            TorlaraMonitor.Instance.Create();
        }

        void AssertLocalDirectoryStructure()
        {
            TorlaraLocalPaths.EnsureLocalStructure(gameID);
        }
        #endregion


        #region bandwidthValidationLogic
        void AssertMinNetSpeed()
        {
            // Kept in a public field, so the wrapper stays reachable after Init returns.
            netSpeedTestResource = new NetSpeedTestWrapper();
            netSpeedTestResource.RunSpeedTest(NetSpeedTestOptions.Default(),
                new SpeedTestResult
                {
                    resultValues = (result) =>
                    {
                        // A failed test is treated as no connection, whatever speed it reports.
                        if (result.success == false)
                        {
                            ConcludeDeviceOffline();
                            return;
                        }

                        if (result.speedInMbps > minNetSpeedRequired)
                        {
                            ConcludeHighBandwidth();
                            return;
                        }

                        ConcludeLowBandwidth();
                    }
                });
        }

        void ConcludeDeviceOffline()
        {
            // Offline mode skips syncing stored stats and only looks for a campaign already saved
            // on the device.
            torlaraMode = TorlaraMode.Offline;
            AttemptReadingSavedCampaign();
        }

        void ConcludeLowBandwidth()
        {
            torlaraMode = TorlaraMode.LowBandwidth;
            // Low bandwidth still uploads stored stats but reads the campaign from disk instead of
            // requesting a new one.
            SyncOfflineSessionStats();
            AttemptReadingSavedCampaign();
        }

        void ConcludeHighBandwidth()
        {
            torlaraMode = TorlaraMode.HighBandwidth;
            SyncOfflineSessionStats();
            // Only high bandwidth asks the server for a fresh campaign.
            RequestAdCampaigns();
        }
        #endregion

        #region offlineStatLogic
        void SyncOfflineSessionStats()
        {
            ParseOfflineStats();
        }

        void ParseOfflineStats()
        {
            Offline.GetOfflineSessionContent(
                new SessionStatsParsingResult
                {
                    resultValues = (result) =>
                    {
                        // Only a successful parse leads to an upload; the other three cases just
                        // log, leaving any stored file in place.
                        switch (result.resultCase)
                        {
                            case SessionStatsParsingResultCase.FileParsingSuccess:
                                UploadOfflineSessionInfo(result.content);
                                break;

                            case SessionStatsParsingResultCase.FileNotFound:
                                TorlaraConsole.Log("No previously stored session info");
                                break;

                            case SessionStatsParsingResultCase.FileCorrupted:
                                TorlaraConsole.Log("Offline sessions file corrupted");
                                break;

                            case SessionStatsParsingResultCase.FileReadFailed:
                                TorlaraConsole.Log("Offline sessions file read failed");
                                break;
                        }
                    }
                });
        }

        void UploadOfflineSessionInfo(string[] offlineSessions)
        {
            TorlaraConsole.Log("Uploading offline game stats...");

            // Every entry except the last one is copied; for example, 4 parsed entries post 3
            // sessions.
            string[] sessions = new string[offlineSessions.Length - 1];
            for (int i = 0; i < offlineSessions.Length - 1; i++)
            {
                sessions[i] = offlineSessions[i];
            }
            OracleResource res = new OracleResource();
            res.PostSessionStatsAsJSONArray(sessions,
                new OracleResponse
                {
                    responseValues = (values) =>
                    {
                        if (values.ResponseCase == OracleResponseCase.Success)
                        {
                            TorlaraConsole.Log("Offline session info upload attempt completed.");
                            // The stored file is deleted only after a successful post, so failed
                            // uploads are retried from the same file in a later session.
                            Offline.DeleteOfflineSessioInfo();
                        }

                        else
                        {
                            TorlaraConsole.Log("Offline session info upload failed. Will try again next session.");
                        }
                    }
                });
        }
        #endregion



        #region campaignParsingLogic
        void RequestAdCampaigns()
        {
            hermesResource = new HermesResource();

            // Taken before the request so the success branch can log the round trip in
            // milliseconds.
            System.DateTime start = System.DateTime.UtcNow;

            TorlaraConsole.Log("Requesting ad list...");
            hermesResource.GetAdResponseAsJSON(gameID,
                Ecosystem.GetDeviceIdentifier(), Ecosystem.GetAllAsString(false),
                new HermesResponse
                {
                    responseValues = (values) =>
                    {
                        if (values.ResponseCase == HermesResponseCase.Success)
                        {
                            TorlaraConsole.Log("Server responded to ad request." + values.JSONResponse);
                            TorlaraConsole.Log((System.DateTime.UtcNow - start).TotalMilliseconds.ToString());
                            this.campaign = TorlaraCampaign.FromJSON(values.JSONResponse);
                            // A campaign that fails HandleInconsistencyIssues is kept in the field
                            // but not marked or downloaded.
                            if (this.campaign.HandleInconsistencyIssues() == true)
                            {
                                // Old campaign files are cleared before downloading the new
                                // campaign into the directory.
                                TorlaraCampaign.EmptyCampaignDirectory();
                                this.hasCampaign = true;

                                new TorlaraCampaignDownloadResource().DownloadCampaign(campaign);
                            }
                        }

                        else if (values.ResponseCase == HermesResponseCase.NoInventory)
                        {
                            // With no inventory the code falls back to a campaign saved on the
                            // device; any response case other than these two changes nothing.
                            TorlaraConsole.Log(values.JSONResponse);
                            TorlaraConsole.Error("Server responded with no inventory.");

                            AttemptReadingSavedCampaign();
                        }
                    }
                });
        }

        void AttemptReadingSavedCampaign()
        {
            TorlaraConsole.Log("Checking for offline stored campaigns");
            // Rebuilds the campaign from files saved by an earlier download.
            campaign = TorlaraCampaign.FromDownloadedFiles();

            // On an empty result the campaign field still holds the empty campaign and hasCampaign
            // is left unchanged.
            if (campaign.IsEmpty)
            {
                TorlaraConsole.Error("No offline campaigns found!");
                return;
            }

            if (campaign.HandleInconsistencyIssues() == true)
            {
                // Unlike the server path, the directory is not emptied because it holds these very
                // files, and the campaign status is determined before the download.
                campaign.DetermineCampaignStatus();
                this.hasCampaign = true;
                new TorlaraCampaignDownloadResource().DownloadCampaign(campaign);
            }
        }

        void AttemptStubCampaign()
        {
            // Loads a campaign from the local stub server folder and then follows the same steps
            // as a server response.
            campaign = TorlaraCampaign.FromServerStub();

            if (campaign.IsEmpty)
            {
                TorlaraConsole.Error("No stubs stored. Add some stub images under <torlaraDirecitory>/stubServer in the server friendly format");
                return;
            }

            if (campaign.HandleInconsistencyIssues() == true)
            {
                TorlaraCampaign.EmptyCampaignDirectory();
                this.hasCampaign = true;

                new TorlaraCampaignDownloadResource().DownloadCampaign(campaign);
            }
        }
        #endregion



        #region sessionInfoUploadLogic
        public void OnSessionEnd(bool doQuit)
        {
            WriteLogsToDisk();

            // In offline mode nothing is uploaded; session info is saved locally only when at
            // least one level was recorded.
            if (torlaraMode == TorlaraMode.Offline)
            {
                if (sessionInfo.levelStats.Count > 0)
                {
                    SaveSessionInfoOnSessionEnd(doQuit);
                    // With no recorded levels in offline mode isDone stays false, so a later
                    // QuitGame takes one of its other paths.
                    isDone = true;
                }

                return;
            }
            else
            {
                // Every other mode uploads on a new thread; the upload callback later sets isDone
                // and doQuit.
                sessionUploadThread = new Thread(() => { UploadSessionInfoOnSessionEnd(doQuit, sessionInfo); });
                sessionUploadThread.Start();
            }

        }

        void SaveSessionInfoOnSessionEnd(bool doQuit)
        {
            TorlaraConsole.Log("Session info write success");
            SaveSessionInfo();
            Torlara.doQuit = doQuit;
        }

        void UploadSessionInfoOnSessionEnd(bool doQuit, SessionInfo sessionInfo)
        {
            // Nothing was recorded this session, so the session is marked done without a request.
            if (string.IsNullOrEmpty(sessionInfoJSON))
            {
                isDone = true;
                Torlara.doQuit = doQuit;
                return;
            }

            TorlaraConsole.Log("Uploading current session info to the server...");

            ///upload as JSON
            OracleResource res = new OracleResource();
            res.PostSessionInfoAsJSON(sessionInfoJSON, new OracleResponse
                {
                    responseValues = (values) =>
                    {
                        if (values.ResponseCase == OracleResponseCase.Success)
                        {
                            TorlaraConsole.Log("Current session info upload attempt successful.");
                            // The thread reference is aborted, joined and cleared once the server
                            // accepts the post.
                            if (sessionUploadThread != null)
                            {
                                sessionUploadThread.Abort();
                                sessionUploadThread.Join();
                                sessionUploadThread = null;
                            }
                        }

                        else
                        {
                            // A failed post keeps the data by writing it locally for a later
                            // session.
                            SaveSessionInfo();
                        }

                        // Both outcomes mark the session done, so QuitGame then quits directly.
                        isDone = true;
                        Torlara.doQuit = doQuit;
                    }
                });
        }

        static void WriteLogsToDisk()
        {
            Offline.WriteLogs();
        }

        void SaveSessionInfo()
        {
            // Later calls return at once, so overlapping quit and session-end paths write the file
            // only once.
            if (saved == true)
                return;

            saved = true;
            Offline.WriteSessionInfoOffline(sessionInfo);
        }
        #endregion
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Call this when a level has ended
        /// </summary>
        public void AddLevelStats(LevelStats levelStats)
        {
            sessionInfo.levelStats.Add(levelStats);
            // The whole session is serialized again, so the JSON always covers every level added
            // so far.
            sessionInfoJSON = sessionInfo.ToJSON();
        }

        /// <summary>
        /// This will return an added TorlaraAd if it's present verified, or it will return null.  The index added should match the index of the currently loaded level.
        /// </summary>
        public TorlaraAd GetTorlaraAdByIndex(int index)
        {
            // An index is valid only when a campaign exists and the index is below its ad count;
            // otherwise null is returned.
            if (campaign != null && campaign.TorlaraAds.Length > index)
            {
                return campaign.TorlaraAds[index];
            }

            else
                return null;
        }

        public static void QuitGame()
        {
            // Once session-end handling has finished, quitting happens immediately without saving
            // again.
            if (isDone)
            {
                TorlaraConsole.Log("Quit_Repeated");
                Application.Quit();
                return;
            }

            // With a campaign the quit is broadcast through EventExchange instead of quitting
            // here.
            if (Instance.HasCampaign)
            {
                TorlaraConsole.Log("Boardcasting quit");
                EventExchange.QuitGame();
            }
            else
            {
                // Without a campaign, logs and session info are written before quitting directly.
                WriteLogsToDisk();
                Instance.SaveSessionInfo();
                TorlaraConsole.Log("Quit_UnInit");
                Application.Quit();
            }
        }

        public void ForceQuit()
        {
            if (isDone)
            {
                Application.Quit();
            }

            // SaveSessionInfo returns early if an earlier path already saved this session.
            SaveSessionInfo();
            TorlaraConsole.ForceWarning("Force quitting");
            Application.Quit();
        }
        #endregion

        #region ACCESSORS


        public static string Version
        {
            get
            {
                return version;
            }
        }

        public static string ContactEmail
        {
            get
            {
                return contactEmail;
            }
        }

        public static string GithubURL
        {
            get
            {
                return githubURL;
            }
        }

        public TorlaraCampaign Campaign
        {
            get
            {
                return campaign;
            }
        }

        public bool HasCampaign
        {
            get
            {
                return hasCampaign;
            }
        }

        /// <summary>
        /// Holds the doQuit argument passed to OnSessionEnd once its save or upload finishes.
        /// </summary>
        public static bool DoQuit
        {
            get
            {
                return doQuit;
            }
        }
        #endregion
    }
}
