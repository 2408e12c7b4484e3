// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System;

namespace UnityEngine
{
	public sealed class AndroidJNIHelper
	{
		/// <summary>
		/// The class and signature are ignored, unlike Unity, which resolves the method from both.
		/// </summary>
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			return AndroidJavaStandIn.Handle("method:" + methodName);
		}

		public static object[] CreateJNIArgArray(object[] args)
		{
			return (object[])args.Clone();
		}
	}
}
