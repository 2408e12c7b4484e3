/*
 * Plain record holding a ride illusion ID, a renewal ID and LastSecond.
 */
using GameProtocol;
using UnityEngine;

public class RideIllusionInfo
{
	public uint illusionID;

	public int renewID;

	public uint LastSecond;
}
