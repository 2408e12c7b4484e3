// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// Only stores the name, whereas Unity looks the Java class up.
		/// </summary>
		public AndroidJavaClass(string className)
		{
			m_ClassName = className;
		}
	}
}
