// Stand-in for Unity's UnityEngine.Application, Debug and SystemInfo and their enums: the device
// is read from the process (env UNITY_PLATFORM, the UI culture, the machine); Debug writes to
// standard error and raises Application.logMessageReceivedThreaded.
using System;
using System.Globalization;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceivedThreaded;

		// Stand-in only: the last URL OpenURL was given.
		public static string LastOpenedURL;

		// Settable on the stand-in: the host's "network on|off".
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform p;
				return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out p) ? p : RuntimePlatform.Android;
			}
		}

		public static bool isEditor { get { return false; } }

		public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }

		public static SystemLanguage systemLanguage
		{
			// This gives only Russian or English. Unity reports the device language from its full
			// list, or Unknown.
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English; }
		}

		public static string identifier { get { return "com.example.burgercook"; } }

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
			LastOpenedURL = url;
		}

		internal static void Log(string message, LogType type)
		{
			Console.Error.WriteLine(type == LogType.Log ? message : type + ": " + message);
			logMessageReceivedThreaded?.Invoke(message, "", type);
		}
	}

	public static class Debug
	{
		/// <summary>
		/// This is fixed at true here. Unity gives true only in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }

		public static void Log(object message) { Application.Log(Text(message), LogType.Log); }
		public static void LogWarning(object message) { Application.Log(Text(message), LogType.Warning); }
		public static void LogError(object message) { Application.Log(Text(message), LogType.Error); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogException(Exception exception) { Application.Log(exception.ToString(), LogType.Exception); }

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device (" + Environment.ProcessorCount + " cores)"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}
}
