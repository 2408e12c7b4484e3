using System;

namespace Utility
{
	/// <summary>
	/// 日志: 按显示等级(LogDisplayLevel)过滤, 通过UnityEngine.Debug输出
	/// </summary>
	public class Log
	{
		public static global::LogDisplayLevel LogDisplayLevel = (global::LogDisplayLevel)0;

		// 显示等级依次为 Debug, Info, Warning, Error
		static bool CanShow(int level)
		{
			return (int)LogDisplayLevel <= level;
		}

		static string Format(string format, object[] args)
		{
			if (format == null)
				return string.Empty;
			if (args == null || args.Length == 0)
				return format;
			try
			{
				return string.Format(format, args);
			}
			catch (FormatException)
			{
				return format + " " + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()));
			}
		}

		public static void Debug(string format, params object[] args)
		{
			if (CanShow(0))
				UnityEngine.Debug.Log(Format(format, args));
		}

		public static void Info(string format, params object[] args)
		{
			if (CanShow(1))
				UnityEngine.Debug.Log(Format(format, args));
		}

		public static void Warning(string format, params object[] args)
		{
			if (CanShow(2))
				UnityEngine.Debug.LogWarning(Format(format, args));
		}

		public static void Error(string format, params object[] args)
		{
			if (CanShow(3))
				UnityEngine.Debug.LogError(Format(format, args));
		}
	}
}
