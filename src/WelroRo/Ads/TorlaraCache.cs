/*
 * Runs a scene-persistent component that polls the current campaign and reads downloaded ad images
 * from disk into textures, starting at most one new load per poll. Start launches Updater twice a
 * second. Updater finds the first ad that is downloaded and valid and is neither loaded nor
 * loading, then hands LoadTorlaraAd to that ad's slot in cachingCoroutines. A successful load
 * calls the ad's OnLoaded and raises OnTorlaraAdLoad. OnDestroy stops the updater and every slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WelroRo.Ads;
using WelroRo.Utils;

namespace WelroRo.Ads
{
    public class TorlaraCache : MonoBehaviour
    {
        Task updaterTask;
        /// <summary>
        /// Indexed in step with the campaign's ad array and grown on demand by
        /// EnsureCachingCoroutineExistsForAdIndex.
        /// </summary>
        List<Coroutine> cachingCoroutines;

        public delegate void TorlaraAdLoaded(int id);

        public static event TorlaraAdLoaded OnTorlaraAdLoad;

        void Start()
        {
            DontDestroyOnLoad(gameObject);

            cachingCoroutines = new List<Coroutine>();

            updaterTask = new Task(Updater(2f));
            updaterTask.Start();
        }

        IEnumerator Updater(float frequency)
        {
            // frequency is ticks per second: 2 gives a 0.5 second wait between polls.
            float duration = 1 / frequency;
            while (true)
            {
                if (TorlaraHasAds())
                {
                    for (int i = 0; i < Torlara.Instance.Campaign.TorlaraAds.Length; i++)
                    {
                        TorlaraAd torlaraAd = Torlara.Instance.GetTorlaraAdByIndex(i);
                        if (torlaraAd.IsDownloaded && torlaraAd.IsValid && !torlaraAd.IsLoaded && !torlaraAd.IsLoading)
                        {
                            EnsureCachingCoroutineExistsForAdIndex(i);
                            cachingCoroutines[i].LateCreate(LoadTorlaraAd(i), "AdLoadForIndex : " + i);
                            // Stopping after the first match starts at most one load per tick;
                            // later eligible ads wait for later ticks.
                            break;
                        }
                    }
                }

                yield return new WaitForSeconds(duration);

            }
        }

        bool TorlaraHasAds()
        {
            if (Torlara.Instance.HasCampaign)
            {
                if (Torlara.Instance.Campaign.TorlaraAds != null)
                {
                    // An empty array also counts here; the scan in Updater then simply finds
                    // nothing.
                    return true;
                }
            }

            return false;
        }

        IEnumerator LoadTorlaraAd(int index)
        {
            TorlaraConsole.Log("Caching ad ID : " + (index + 1));
            // Marking the ad as loading before the first yield keeps the next Updater tick from
            // picking it again.
            Torlara.Instance.Campaign.TorlaraAds[index].OnLoadingBegin();

            TorlaraAd torlaraAd = Torlara.Instance.GetTorlaraAdByIndex(index);

            WWW imageLoader = new WWW("file:///" + torlaraAd.LocalPath);

            yield return imageLoader;

            if (string.IsNullOrEmpty(imageLoader.error))
            {
                // LoadImageIntoTexture resizes this texture to the image, so the initial 1x1 size
                // does not limit the result.
                Texture2D texture = new Texture2D(1, 1, TextureFormat.DXT5, false);

                imageLoader.LoadImageIntoTexture(texture);
                imageLoader.Dispose();

                Torlara.Instance.Campaign.TorlaraAds[index].OnLoaded(texture);

                if(OnTorlaraAdLoad != null)
                {
                    // Listeners receive index + 1, which equals the ad ID when ids run 1..n in
                    // sorted order.
                    OnTorlaraAdLoad((index + 1));
                }

                TorlaraConsole.Log("Cached ad ID : " + (index + 1));
            }
            else
            {
                // On failure IsLoading stays true and OnLoaded never runs, so Updater skips this
                // ad from then on.
                TorlaraConsole.Error("Error caching image from drive.");
                imageLoader.Dispose();
                yield break;
            }

        }

        /// <summary>
        /// Example: with 0 slots and index 2, required is 3, so three slots are added and index 2
        /// becomes valid.
        /// </summary>
        void EnsureCachingCoroutineExistsForAdIndex(int index)
        {
            int currentCoroutinesCount = cachingCoroutines.Count;

            int requiredCoroutinesCount = index + 1;

            if(requiredCoroutinesCount <= currentCoroutinesCount)
            {
                return;
            }

            int newCoroutinesCount = requiredCoroutinesCount - currentCoroutinesCount;

            for(int i=0; i<newCoroutinesCount; i++)
            {
                cachingCoroutines.Add(new Coroutine());
            }
        }

        void OnDestroy()
        {
            Terminate();
        }

        void Terminate()
        {
            TorlaraConsole.Log("Torlara cache terminating...");
            ShutdownUpdaterTask();

            CloseCachingCoroutines();
        }

        void ShutdownUpdaterTask()
        {
            if(updaterTask != null && updaterTask.Running)
            {
                updaterTask.Stop();
            }
        }

        void CloseCachingCoroutines()
        {
            for(int i=0; i<cachingCoroutines.Count; i++)
            {
                cachingCoroutines[i].Stop();
            }

            cachingCoroutines.Clear();
            cachingCoroutines = null;
        }
    }
}
