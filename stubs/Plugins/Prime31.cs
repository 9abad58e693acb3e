// Stand-in for the Prime31 AdMob plug-in: an ad service, not rebuilt. It prints what it is asked,
// and shows an interstitial only after one was requested.
using UnityEngine;

namespace Prime31
{
    public class MonoBehaviourGUI : MonoBehaviour
    {
    }

    public static class AdMobAndroid
    {
        static bool interstitialReady;

        public static void requestInterstital(string adUnitId)
        {
            Debug.Log("AdMob: interstitial requested for " + adUnitId);
            interstitialReady = true;
        }

        public static void displayInterstital()
        {
            Debug.Log(interstitialReady ? "AdMob: interstitial shown" : "AdMob: no interstitial loaded");
            interstitialReady = false;
        }
    }
}
