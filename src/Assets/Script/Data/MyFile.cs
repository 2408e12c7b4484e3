/*
 * Wraps a byte array in a UTF-8 StreamReader that switches encoding when it finds a byte order
 * mark; null input returns null.
 */
using System.IO;
using System.Text;

/// <summary>
/// 文本文件读取
/// </summary>
public class MyFile
{
	/// <summary>
	/// 把文件内容包装为StreamReader(UTF-8, 识别BOM)
	/// </summary>
	public static StreamReader LoadFile(byte[] _bytes)
	{
		if (_bytes == null)
			return null;
		return new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true);
	}
}
