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

		public static void Debug(string format, params object[] args)
		{
			if (CanShow(0))
				UnityEngine.Debug.Log(global::Log.Format(format, args));
		}

		public static void Info(string format, params object[] args)
		{
			if (CanShow(1))
				UnityEngine.Debug.Log(global::Log.Format(format, args));
		}

		public static void Warning(string format, params object[] args)
		{
			if (CanShow(2))
				UnityEngine.Debug.LogWarning(global::Log.Format(format, args));
		}

		public static void Error(string format, params object[] args)
		{
			if (CanShow(3))
				UnityEngine.Debug.LogError(global::Log.Format(format, args));
		}
	}
}
