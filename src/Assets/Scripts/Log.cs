/*
 * Filters messages by a static minimum level and writes them to Unity's Debug console. Format
 * never throws on a bad pattern.
 */
using System;
using Utility;

/// <summary>
/// 日志: 按显示等级过滤, 通过UnityEngine.Debug输出
/// </summary>
public class Log
{
	/// <summary>
	/// Each method logs only when this value is at or below that method's own level.
	/// </summary>
	public static eLogLevel LogDisplayLevel = eLogLevel.debug;

	internal static string Format(string format, object[] args)
	{
		// A null format gives an empty string. With no arguments the format is returned unchanged,
		// so braces in it print literally.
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
			// A pattern that doesn't fit its arguments, such as "{1}" with one argument, falls
			// back to the raw pattern followed by the arguments joined with commas.
			return format + " " + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()));
		}
	}

	public static void Debug(string format, params object[] args)
	{
		if (LogDisplayLevel <= eLogLevel.debug)
			UnityEngine.Debug.Log(Format(format, args));
	}

	public static void Info(string format, params object[] args)
	{
		if (LogDisplayLevel <= eLogLevel.info)
			UnityEngine.Debug.Log(Format(format, args));
	}

	public static void Warning(string format, params object[] args)
	{
		if (LogDisplayLevel <= eLogLevel.warning)
			UnityEngine.Debug.LogWarning(Format(format, args));
	}

	public static void Error(string format, params object[] args)
	{
		if (LogDisplayLevel <= eLogLevel.error)
			UnityEngine.Debug.LogError(Format(format, args));
	}
}
