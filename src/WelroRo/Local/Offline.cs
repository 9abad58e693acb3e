/*
 * Reads, appends to and deletes the offline session stats file at TorlaraLocalPaths.dataPath,
 * which holds one JSON record per line. GetOfflineSessionContent reports through the callback's
 * resultValues: FileNotFound, ReadFailure on any exception, or success with the detected version
 * and one string per record. Legacy content goes through LegacySessionStatsParser and is
 * serialised again; V4_0 content is split into lines as it is.
 * TorlaraLocalPaths.EnsureLocalStructure has to run first so that dataPath and its directory
 * exist.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using WelroRo.MiniJSON;
using UnityEngine;

namespace WelroRo.Local
{
    public class Offline
    {




        public static void GetOfflineSessionContent(SessionStatsParsingResult resultCallback)
        {
            string fileContentPath = TorlaraLocalPaths.dataPath;
            if (File.Exists(fileContentPath))
            {
                try
                {
                    string fileContent = File.ReadAllText(fileContentPath);
                    // A '|' anywhere in the file marks it as Legacy; all other text, including an
                    // empty file, is treated as V4_0.
                    SessionStatsVersion sessionStatsVersion = SesionStatsVersionIdentifier.IdentifyVersion(fileContent);

                    if (sessionStatsVersion == SessionStatsVersion.Legacy)
                    {
                        TorlaraConsole.Log("Legacy format found in offline sessions file");
                        // Each non-empty line becomes a default SessionInfo, so the JSON built
                        // below holds that object's unset field values rather than the line's
                        // contents.
                        var sessionInfos = LegacySessionStatsParser.Deserialize(fileContent);
                        List<string> parsedSessionStrings = new List<string>();
                        for(int i=0;i<sessionInfos.Length;i++)
                        {
                            parsedSessionStrings.Add(Json.Serialize(sessionInfos[i].ToDictionary()));
                        }
                        resultCallback.resultValues(SessionStatsParsingResultValues.CreateFrom(sessionStatsVersion,parsedSessionStrings.ToArray()));
                    }
                    else if (sessionStatsVersion == SessionStatsVersion.V4_0)
                    {
                        var separator = new[] { "\n" };
                        // StringSplitOptions.None keeps empty pieces; since every record is
                        // written with a trailing "\n", "{a}\n{b}\n" yields ["{a}", "{b}", ""], so
                        // receivers see a final empty string.
                        string[] sessionInfoStrings = fileContent.Split(separator, System.StringSplitOptions.None);
                        resultCallback.resultValues(SessionStatsParsingResultValues.CreateFrom(sessionStatsVersion,sessionInfoStrings));
                    }
                    else
                    {
                        resultCallback.resultValues(SessionStatsParsingResultValues.FileCorrupted());
                    }
                }
                catch
                {
                    // Catches everything in the try block, including an exception thrown from
                    // inside the callback, which then gets a second call carrying ReadFailure.
                    resultCallback.resultValues(SessionStatsParsingResultValues.ReadFailure());
                }

            }
            else
            {
                resultCallback.resultValues(SessionStatsParsingResultValues.FileNotFound());
            }


        }

        public static void WriteSessionInfoOffline(SessionInfo sessionInfo)
        {
            TorlaraConsole.Log(sessionInfo.ToJSON());
            // AppendAllText creates the file when it is missing, but the prophet directory must
            // already exist; the newline keeps one record per line for the split in
            // GetOfflineSessionContent.
            File.AppendAllText(TorlaraLocalPaths.dataPath, sessionInfo.ToJSON() + "\n");
        }

        public static void WriteLogs()
        {
            // Logs are written to disk only in the Windows editor; other platforms skip the write.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                File.AppendAllText(TorlaraLocalPaths.logPath, TorlaraConsole.GetBuilderContents());
            }

        }

        public static void DeleteOfflineSessioInfo()
        {
            if (File.Exists(TorlaraLocalPaths.dataPath))
            {
                File.Delete(TorlaraLocalPaths.dataPath);
            }
        }
    }
}
