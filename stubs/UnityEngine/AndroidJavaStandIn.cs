// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The Android Java side, for AndroidJavaClass/AndroidJavaObject/AndroidJNI: the host registers a
	// stand-in Java class by name; its handler answers every access to that class and its objects.
	//   kind:   "new" (constructor), "Call", "CallStatic", "Get", "GetStatic", "Set", "SetStatic"
	//   self:   the object called on (the AndroidJavaClass itself for static access)
	//   member: method or field name ("<init>" for "new"); args: the arguments (or the value set)
	// The answer is converted to the type asked for (null/default when it does not fit).
	// A class that nobody registered answers null/default to everything.
	public static class AndroidJavaStandIn
	{
		public delegate object Handler(AndroidJavaObject self, string kind, string member, object[] args);

		static readonly Dictionary<string, Handler> s_Classes = new Dictionary<string, Handler>();

		public static void Register(string className, Handler handler)
		{
			lock (s_Classes)
			{
				if (handler == null) s_Classes.Remove(className);
				else s_Classes[className] = handler;
			}
		}

		internal static object Dispatch(AndroidJavaObject self, string kind, string member, object[] args)
		{
			Handler h;
			lock (s_Classes) s_Classes.TryGetValue(self.m_ClassName ?? "", out h);
			if (h == null) return null;
			return h(self, kind, member, args ?? new object[0]);
		}

		internal static T Convert<T>(object value)
		{
			if (value == null) return default(T);
			if (value is T) return (T)value;
			try { return (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture); }
			catch (Exception) { return default(T); }
		}

		// raw JNI handles (GetRawObject/GetRawClass/GetMethodID) as small numbers
		static readonly List<object> s_Handles = new List<object> { null };

		internal static IntPtr Handle(object o)
		{
			lock (s_Handles)
			{
				int i = s_Handles.IndexOf(o);
				if (i < 0) { s_Handles.Add(o); i = s_Handles.Count - 1; }
				return new IntPtr(i);
			}
		}

		internal static object FromHandle(IntPtr p)
		{
			lock (s_Handles)
			{
				long i = p.ToInt64();
				return i > 0 && i < s_Handles.Count ? s_Handles[(int)i] : null;
			}
		}
	}
}
