namespace Utility
{
	/// <summary>
	/// IBG(日志上报)常量
	/// </summary>
	public class IBGConsts
	{
		// 上报的错误类别
		public class ERROR_ENUM
		{
			public const int ERROR_NORMAL = 0;
		}
	}
}
