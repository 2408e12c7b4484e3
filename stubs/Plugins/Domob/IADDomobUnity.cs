// Stand-in for Domob ad SDK: a small replacement with the members the game calls.
using UnityEngine;
public class IADDomobUnity
{
	// Closes the Domob interstitial ad; no ad is ever shown here.
	public static void CloseIAD()
	{
	}
}
