/*
 * Computes MD5 digests as lowercase hex and compares two hex strings without regard to case, so a
 * digest from GetMd5Hash matches an uppercase copy.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// MD5校验
/// </summary>
public class MD5Helper
{
	/// <summary>
	/// 计算数据的MD5, 返回32位小写十六进制字符串
	/// </summary>
	public static string GetMd5Hash(byte[] _data)
	{
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(_data);
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			for (int i = 0; i < hash.Length; i++)
			{
				// "x2" pads each byte to two digits, so the 16-byte digest always gives 32
				// characters.
				sb.Append(hash[i].ToString("x2"));
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// 比较两个MD5字符串(不区分大小写)
	/// </summary>
	public static bool VerifyMd5Hash(string _hash, string _hash_to_verify)
	{
		if (_hash == null || _hash_to_verify == null)
			return false;
		return StringComparer.OrdinalIgnoreCase.Compare(_hash, _hash_to_verify) == 0;
	}
}
