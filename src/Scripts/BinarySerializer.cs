using System;

/// <summary>
/// 服务器二进制数据块的顺序读取器(小端).
/// 字符串: 4 字节长度(字节数) + CONST.MyEncoding 编码的内容, 遇 0 字符截止.
/// </summary>
public class BinarySerializer
{
	private byte[] data;
	private int pos;

	public BinarySerializer(byte[] data)
	{
		this.data = data ?? new byte[0];
		this.pos = 0;
	}

	private byte[] Take(int n)
	{
		byte[] b = new byte[n];
		int m = Math.Max(0, Math.Min(n, data.Length - pos));
		if (m > 0)
			Array.Copy(data, pos, b, 0, m);
		pos += n;
		return b;
	}

	public byte ReadByte()
	{
		return Take(1)[0];
	}

	public sbyte ReadSbyte()
	{
		return (sbyte)Take(1)[0];
	}

	public short ReadShort()
	{
		return BitConverter.ToInt16(Take(2), 0);
	}

	public int ReadInt()
	{
		return BitConverter.ToInt32(Take(4), 0);
	}

	public uint ReadUInt()
	{
		return BitConverter.ToUInt32(Take(4), 0);
	}

	public ulong ReadULong()
	{
		return BitConverter.ToUInt64(Take(8), 0);
	}

	public float ReadFloat()
	{
		return BitConverter.ToSingle(Take(4), 0);
	}

	public string ReadString()
	{
		int len = ReadInt();
		if (len <= 0)
			return string.Empty;
		len = Math.Min(len, Math.Max(0, data.Length - pos));
		string s = CONST.MyEncoding.GetString(Take(len));
		int z = s.IndexOf('\0');
		return z >= 0 ? s.Substring(0, z) : s;
	}
}
