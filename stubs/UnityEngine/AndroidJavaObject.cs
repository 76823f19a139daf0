// Stand-in for the Unity engine: UnityEngine.AndroidJavaObject and AndroidJavaClass. There is no Java VM off a device,
// so construction throws, as it does on the desktop player; the game's catch blocks then give their defaults.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_className;

		internal AndroidJavaObject(string className)
		{
			m_className = className;
			throw NoDevice();
		}

		Exception NoDevice()
		{
			return new Exception("JNI: no Java VM off an Android device, " + m_className + " is unavailable");
		}

		public void Call(string methodName, params object[] args) { throw NoDevice(); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw NoDevice(); }
		public void CallStatic(string methodName, params object[] args) { throw NoDevice(); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { throw NoDevice(); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
