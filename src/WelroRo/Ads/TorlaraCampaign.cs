/*
 * Holds the ordered ad list of one campaign, built either from a server JSON reply or from the
 * image files in a local directory. After building, HandleInconsistencyIssues checks every ad's
 * date window and sorts the ads by id, and DetermineCampaignStatus refreshes each ad's on-disk
 * state. Array position must equal ID - 1 for AdDownloaded to mark the right ad.
 * EmptyCampaignDirectory deletes the stored image files.
 */
using UnityEngine;
using System;
using WelroRo.JSon;
using WelroRo.Local;
using System.IO;
using System.Collections.Generic;

namespace WelroRo.Ads
{
    public class TorlaraCampaign
    {
        string message;
        int adCount;
        TorlaraAd[] torlaraAds;

        TorlaraCampaign() { }

        public static TorlaraCampaign FromJSON(string json)
        {
            TorlaraCampaign torlaraCampaign = new TorlaraCampaign();

            JSONObject jsonObject = new JSONObject(json);

            torlaraCampaign.message = jsonObject["message"].ToString();
            // Takes the text between the first pair of double quotes in the value's ToString text:
            // if that text is "3", the split gives ["", "3", ""] and slot 1 is 3. A value printed
            // without quotes has no slot 1 and throws.
            torlaraCampaign.adCount = int.Parse(jsonObject["total_images"].ToString().Split(new char[] { '"' })[1]);

            // The array size comes from total_images, not from the length of the images list, so
            // extra entries are ignored and a shorter list fails on lookup.
            torlaraCampaign.torlaraAds = new TorlaraAd[torlaraCampaign.adCount];

            for (int i = 0; i < torlaraCampaign.adCount; i++)
            {
                torlaraCampaign.torlaraAds[i] = TorlaraAd.FromImageFilePath(jsonObject["images"][i]["image"].ToString().Split(new char[] { '"' })[1]);
            }

            return torlaraCampaign;
        }

        public static TorlaraCampaign FromServerStub()
        {
            return FromLocalFiles(TorlaraLocalPaths.stubServerDirectory, "serverStubUsed", "Stub ads found");
        }

        public static TorlaraCampaign FromDownloadedFiles()
        {
            return FromLocalFiles(TorlaraLocalPaths.hermesDirectory, "offlineStoredCampaignFound", "Saved offline campaign found");
        }

        /// <summary>
        /// Only names ending in jpg, png or jpeg are taken. Every match must follow the ad naming
        /// rule, or the parse throws.
        /// </summary>
        public static TorlaraCampaign FromLocalFiles(string directoryPath, string message, string successMessage)
        {
            TorlaraCampaign torlaraCampaign = new TorlaraCampaign();

            // Directory.GetFiles throws for a missing directory and returns only top-level files.
            string[] localTexturePaths = Directory.GetFiles(directoryPath);

            List<string> validLocalPaths = new List<string>();

            for (int i = 0; i < localTexturePaths.Length; i++)
            {
                // EndsWith is case-sensitive and does not require a dot, so "AD.PNG" is skipped
                // while a name ending in "xjpg" is kept.
                if ((localTexturePaths[i].EndsWith("jpg")) ||
                    (localTexturePaths[i].EndsWith("png")) ||
                    (localTexturePaths[i].EndsWith("jpeg"))
                    )
                {
                    validLocalPaths.Add(localTexturePaths[i]);
                }
            }

            localTexturePaths = validLocalPaths.ToArray();

            TorlaraConsole.Log(successMessage);
            for (int i = 0; i < localTexturePaths.Length; i++)
            {
                localTexturePaths[i] = Path.GetFileName(localTexturePaths[i]);
                TorlaraConsole.Log(localTexturePaths[i]);
            }

            // message stores the label; successMessage was only logged above, even when nothing
            // matched, and adCount stays 0 on this path.
            torlaraCampaign.message = message;

            torlaraCampaign.torlaraAds = new TorlaraAd[localTexturePaths.Length];
            for (int i = 0; i < localTexturePaths.Length; i++)
            {
                // The directory and name are joined with no separator, so directoryPath has to end
                // with one.
                torlaraCampaign.torlaraAds[i] = TorlaraAd.FromImageFilePath(directoryPath + localTexturePaths[i]);
            }

            return torlaraCampaign;
        }

        public void AdDownloaded(TorlaraAd torlaraAdDownloaded)
        {
            // Relies on array slot ID - 1 holding this ad, which holds after EnsureAdOrder when
            // the ids run 1..n.
            torlaraAds[torlaraAdDownloaded.Index].OnDownloaded();
        }

        public static void EmptyCampaignDirectory()
        {
            TorlaraConsole.Log("Emptying offline image files..");

            string[] offlineFiles = Directory.GetFiles(TorlaraLocalPaths.hermesDirectory);

            for (int i = 0; i < offlineFiles.Length; i++)
            {
                // Resetting the attributes first lets read-only files be deleted, since
                // File.Delete throws on them.
                File.SetAttributes(offlineFiles[i], FileAttributes.Normal);
                File.Delete(offlineFiles[i]);
            }
        }

        public override string ToString()
        {
            // No separator is added between the message and the first ad's text.
            string printString = message;

            for (int i = 0; i < torlaraAds.Length; i++)
            {
                printString += torlaraAds[i].ToString() + "\n";
            }

            return printString;
        }

        public TorlaraAd[] TorlaraAds
        {
            get
            {
                return torlaraAds;
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
        }

        public bool IsEmpty
        {
            get
            {
                // This throws if torlaraAds is null.
                return TorlaraAds.Length == 0;
            }
        }

        public bool HandleInconsistencyIssues()
        {
            // && short-circuits, so the ads are sorted only when every ad is inside its date
            // window.
            return AssertValidity() && EnsureAdOrder();
        }

        bool AssertValidity()
        {
            for (int i = 0; i < torlaraAds.Length; i++)
            {
                // Returns at the first ad out of range; ads after it keep whatever validity they
                // had before.
                if (!torlaraAds[i].DetermineAdValidity())
                {
                    TorlaraConsole.Error("The campaign has expired. This shouldn't happen. Please contact us at support@adsdk.example");
                    return false;
                }
            }

            return true;
        }

        bool EnsureAdOrder()
        {
            //Bubble sorting on the ids
            TorlaraAd temp;
            // For each position, any later ad with a smaller id is swapped in. Example: ids
            // [3,1,2] become [1,3,2] at i=0, then [1,2,3] at i=1.
            for (int i = 0; i < torlaraAds.Length; i++)
            {
                for (int j = i + 1; j < torlaraAds.Length; j++)
                {
                    if (torlaraAds[i].ID > torlaraAds[j].ID)
                    {
                        temp = torlaraAds[i];
                        torlaraAds[i] = torlaraAds[j];
                        torlaraAds[j] = temp;
                    }
                }
            }

            for (int i = 0; i < torlaraAds.Length; i++)
            {
                TorlaraConsole.Log(torlaraAds[i].ToString());
            }

            // Always succeeds; duplicate ids stay in place rather than being rejected.
            return true;
        }

        public bool DetermineCampaignStatus()
        {
            for (int i = 0; i < torlaraAds.Length; i++)
            {
                // Stops at the first invalid ad, so later ads keep their previous download and
                // load flags.
                if (!torlaraAds[i].DetermineAdStatus())
                {
                    return false;
                }
            }

            return true;
        }
    }
}
