// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity takes jvalue arguments here, while this stub takes plain objects.
	/// </summary>
	public sealed class AndroidJNI
	{
		// Calls the method (from AndroidJNIHelper.GetMethodID) on the object (from GetRawObject).
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, object[] args)
		{
			AndroidJavaObject target = AndroidJavaStandIn.FromHandle(obj) as AndroidJavaObject;
			string method = AndroidJavaStandIn.FromHandle(methodID) as string;
			if (target == null || method == null) return IntPtr.Zero;
			object result = AndroidJavaStandIn.Dispatch(target, "Call", method.Substring(7), args);
			return result == null ? IntPtr.Zero : AndroidJavaStandIn.Handle(result);
		}
	}
}
