/*
 * Requests an AdMob interstitial on Android when the component starts, and DF later displays it.
 */
using UnityEngine;
using Prime31;


public class AdMobUIManager : MonoBehaviourGUI
{
	// Use this for initialization
	void Start ()
	{
		AdMobAndroid.requestInterstital( "ca-app-pub-0000000000000000/0000000000" );
	}
	void DF()
	{
		print( "CJJCJ" );
		
		// Shows the interstitial requested in Start.
		AdMobAndroid.displayInterstital();
	}
}
