/*
 * Dispatches monthly sign-in server messages. The body is first read as a generic sign header to
 * get its msgtype, then read again as the specific message type. The result is either stored in
 * DataManager or pushed to UIManager.
 */
using System.Net.Sockets;
using LitJson;
using UnityEngine;

public partial class NetManager : UnitySingleton<NetManager>, IManager
{
	private void OnMonthSignMsg(CmdInfo cmd)
	{
		MSGS2C_SIGN mSGS2C_SIGN = MySerializer.Deserialize<MSGS2C_SIGN>(cmd.body);
		// Only msgtypes 3 to 6 are handled; any other value is ignored without a log.
		switch ((uint)mSGS2C_SIGN.msgtype)
		{
		case 3u:
			{
				MSGS2C_MONTHSIGN_GETINFO mSGS2C_MONTHSIGN_GETINFO = MySerializer.Deserialize<MSGS2C_MONTHSIGN_GETINFO>(cmd.body);
				UnitySingleton<DataManager>.Instance.SignMsg = mSGS2C_MONTHSIGN_GETINFO;
				break;
			}
		case 4u:
			{
				MSGS2C_MONTHSIGN_DONE mSGS2C_MONTHSIGN_DONE = MySerializer.Deserialize<MSGS2C_MONTHSIGN_DONE>(cmd.body);
				UnitySingleton<UIManager>.Instance.ReshSignCount(mSGS2C_MONTHSIGN_DONE.ucSignCount, mSGS2C_MONTHSIGN_DONE.ucType);
				UnitySingleton<UIManager>.Instance.UpdateSignNum();
				break;
			}
		case 5u:
			{
				MSGS2C_MONTHSIGN_GETEXTRAREWARD mSGS2C_MONTHSIGN_GETEXTRAREWARD = MySerializer.Deserialize<MSGS2C_MONTHSIGN_GETEXTRAREWARD>(cmd.body);
				UnitySingleton<UIManager>.Instance.UpdateExtraRewardState(mSGS2C_MONTHSIGN_GETEXTRAREWARD.ucCount, mSGS2C_MONTHSIGN_GETEXTRAREWARD.ucIsGet);
				break;
			}
		case 6u:
			// Clearing SignMsg before the UI refreshes means those refreshes see no cached sign
			// info.
			UnitySingleton<DataManager>.Instance.SignMsg = null;
			UnitySingleton<UIManager>.Instance.UpdateSignNum();
			UnitySingleton<UIManager>.Instance.ShowRewardNum();
			break;
		}
	}

	public delegate void OnMessageEventHandler(CmdInfo e);
}
