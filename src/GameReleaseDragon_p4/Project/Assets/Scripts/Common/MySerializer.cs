namespace Mobirum
{
	/// <summary>
	/// 反馈界面使用的序列化入口, 与全局 MySerializer 同一布局.
	/// </summary>
	public class MySerializer
	{
		public static byte[] Serialize(object msg)
		{
			return global::MySerializer.Serialize(msg);
		}
	}
}
