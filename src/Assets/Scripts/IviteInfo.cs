/*
 * Plain record of a kID, time and state, starting empty and zero.
 */
using UnityEngine;

public class IviteInfo {
	public string kID;
	public uint time;
	public byte state;
	public IviteInfo(){
		kID = string.Empty;
		time = 0;
		state = 0;
	}
}
