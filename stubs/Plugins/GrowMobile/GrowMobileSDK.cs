// Stand-in for GrowMobile SDK: a small replacement with the members the game calls.
using UnityEngine;
public class GrowMobileSDK
{
	// Reports the app open to the GrowMobile analytics service; there is no such service here.
	public static void reportOpen()
	{
	}
}
