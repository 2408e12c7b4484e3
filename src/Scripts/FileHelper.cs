/*
 * Creates the folder a file path points into, skipping paths with no directory part and folders
 * that already exist.
 */
using System.IO;

/// <summary>
/// 文件辅助
/// </summary>
public class FileHelper
{
	/// <summary>
	/// 按文件路径创建其所在的目录
	/// </summary>
	public static void CreateDirectoryByFilePath(string _file_path)
	{
		string dir = Path.GetDirectoryName(_file_path);
		if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
		{
			Directory.CreateDirectory(dir);
		}
	}
}
