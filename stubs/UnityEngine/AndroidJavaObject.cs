// Stand-in for UnityEngine.AndroidJavaObject: answers only the device-language call the game makes, from the
// DEVICE_LANGUAGE setting or else the host's culture.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getLanguage")
				return (ReturnType)(object)(Environment.GetEnvironmentVariable("DEVICE_LANGUAGE") ?? CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
			return default(ReturnType);
		}
	}
}
