/// <summary>
/// 收到的一条完整消息: 前两个字节为命令号与参数号, body 为整条消息(含消息头).
/// </summary>
public class CmdInfo
{
	public byte Cmd;

	public uint Param;

	public byte[] body;

	public CmdInfo(byte[] data)
	{
		body = data ?? new byte[0];
		Cmd = body.Length > 0 ? body[0] : (byte)0;
		// Param comes only from the second byte, so it ranges 0–255 although it is a uint; data
		// shorter than two bytes gives 0.
		Param = body.Length > 1 ? body[1] : (byte)0;
	}
}
