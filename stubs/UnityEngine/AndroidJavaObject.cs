// Stand-in for the Unity engine (UnityEngine): not the engine itself, only what the game calls.
using System;

namespace UnityEngine
{
	// A Java object: every access goes to the stand-in Java class registered under its class name.
	public class AndroidJavaObject : IDisposable
	{
		internal string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			AndroidJavaStandIn.Dispatch(this, "new", "<init>", args);
		}

		internal AndroidJavaObject() { }

		public string ClassName { get { return m_ClassName; } }

		public void Call(string methodName, params object[] args)
		{
			AndroidJavaStandIn.Dispatch(this, "Call", methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			return AndroidJavaStandIn.Convert<ReturnType>(AndroidJavaStandIn.Dispatch(this, "Call", methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidJavaStandIn.Dispatch(this, "CallStatic", methodName, args);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return AndroidJavaStandIn.Convert<ReturnType>(AndroidJavaStandIn.Dispatch(this, "CallStatic", methodName, args));
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			return AndroidJavaStandIn.Convert<FieldType>(AndroidJavaStandIn.Dispatch(this, "Get", fieldName, null));
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return AndroidJavaStandIn.Convert<FieldType>(AndroidJavaStandIn.Dispatch(this, "GetStatic", fieldName, null));
		}

		public IntPtr GetRawObject()
		{
			return AndroidJavaStandIn.Handle(this);
		}

		/// <summary>
		/// Gives the same handle as GetRawObject, whereas in Unity the class and object handles
		/// differ.
		/// </summary>
		public IntPtr GetRawClass()
		{
			return AndroidJavaStandIn.Handle(this);
		}

		/// <summary>
		/// Releases nothing, whereas Unity frees the Java reference here.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
