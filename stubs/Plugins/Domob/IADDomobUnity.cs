// Stand-in for Domob ad SDK: a small replacement with the members the game calls.
using UnityEngine;
public class IADDomobUnity
{
}
