// Stand-in for GrowMobile SDK: a small replacement with the members the game calls.
using UnityEngine;
public class GrowMobileSDK
{
}
