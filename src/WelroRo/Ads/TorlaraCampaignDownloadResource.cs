/*
 * Starts downloads for a campaign's ads and relays each finished one back to that campaign. Ads
 * already on disk are reported at once. Every other ad gets its own TorlaraAdDownloaderResource,
 * which is handed this object so it can report back through AdDownloaded.
 */
using UnityEngine;
using WelroRo.Ads;
using System.Collections.Generic;

namespace WelroRo.Ads
{
    public class TorlaraCampaignDownloadResource
    {
        TorlaraCampaign assignedCampaign;
        public void DownloadCampaign(TorlaraCampaign torlaraCampaign)
        {
            // Assigned before the loop because AdDownloaded reads it, including the immediate
            // calls made for files already on disk.
            assignedCampaign = torlaraCampaign;
            
            TorlaraAd[] torlaraAds = torlaraCampaign.TorlaraAds;
            List<TorlaraAdDownloaderResource> torlaraAdDownloaders = new List<TorlaraAdDownloaderResource>();

            for (int i = 0; i < torlaraAds.Length; i++)
            {
                if (torlaraAds[i].IsDownloaded)
                {
                    AdDownloaded(torlaraAds[i]);
                    continue;
                }
                else
                {
                    torlaraAdDownloaders.Add(new TorlaraAdDownloaderResource());
                    TorlaraConsole.Log("Downloading ad ID : " + torlaraAds[i].ID);
                    torlaraAdDownloaders[torlaraAdDownloaders.Count - 1].Download(torlaraAds[i], this);
                }
            }
        }

        public void AdDownloaded(TorlaraAd adDownloaded)
        {
            TorlaraConsole.Log("Texture downloaded for ID : " + adDownloaded.ID);
            // The campaign marks the ad through its Index, so this needs the campaign's ads sorted
            // with ids 1..n.
            assignedCampaign.AdDownloaded(adDownloaded);
        }
    }
}
