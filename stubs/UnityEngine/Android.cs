// Stands in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI, jvalue ...).
// There is no Java VM here (Application.platform is not Android): calls do nothing and return defaults; a stand-in
// for a Java object (stubs/Store/AndroidStoreActivity) answers the calls made on it (Call is virtual).
using System;

namespace UnityEngine
{
	public partial class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// The constructor arguments are ignored and no Java object is made, whereas Unity passes
		/// them to the Java constructor.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }
		protected AndroidJavaObject() { }
		protected string className;
		public virtual void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T Get<T>(string fieldName) { return default(T); }
		public void Set<T>(string fieldName, T val) { }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public void Dispose() { }
	}
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }
	}
	public delegate void AndroidJavaRunnable();
	public partial class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) { }
	}
	public partial struct jvalue
	{
		public bool z; public sbyte b; public char c; public short s; public int i; public long j; public float f; public double d; public IntPtr l;
	}
	public static partial class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
		public static int DetachCurrentThread() { return 0; }
		public static IntPtr FindClass(string name) { return IntPtr.Zero; }
		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return IntPtr.Zero; }
		public static int CallIntMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return 0; }
		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return null; }
		public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
		public static void ExceptionClear() { }
		public static void DeleteLocalRef(IntPtr obj) { }
		public static IntPtr NewByteArray(int size) { return IntPtr.Zero; }
		/// <summary>
		/// Gives an empty array for any handle, whereas Unity copies the Java array's bytes.
		/// </summary>
		public static byte[] FromByteArray(IntPtr array) { return new byte[0]; }
	}
}
