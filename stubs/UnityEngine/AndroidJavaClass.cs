// Stand-in for UnityEngine.AndroidJavaClass: java.util.Locale.getDefault() is the only call answered.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		private readonly string className;

		public AndroidJavaClass(string className) : base(className)
		{
			this.className = className;
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault")
				return (ReturnType)(object)new AndroidJavaObject(className);
			// Other calls give default; Unity calls into Java.
			return default(ReturnType);
		}
	}
}
