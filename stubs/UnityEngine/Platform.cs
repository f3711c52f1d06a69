// Stand-in for the Unity engine on a phone: platform, language, screen, time, input, log, assets.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }
	public enum SystemLanguage { Chinese, English, Japanese, Korean, Thai }
	public enum KeyCode { Escape }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "zh": return SystemLanguage.Chinese;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "th": return SystemLanguage.Thai;
					default: return SystemLanguage.English;
				}
			}
		}

		public static void Quit() { Engine.quitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed 480 by 800 pixels, unlike Unity, which reports the device's screen.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public static class Time
	{
		/// <summary>Game time: a fixed 1/60 s a frame.</summary>
		public static float time { get; internal set; }
		/// <summary>
		/// Same as time: this stub never loads a level, whereas Unity restarts this count on each
		/// load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode k) { return Engine.keysDown.Contains(k); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A silent clip: a name and a length.</summary>
	public class AudioClip : Object
	{
		public float length;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	/// <summary>Answers only the display metrics of the phone's screen: its density and height.</summary>
	public class AndroidJavaObject
	{
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args) { }

		public void Call(string method, params object[] args)
		{
			if (method != "getMetrics") return;
			var metrics = (AndroidJavaObject)args[0];
			metrics.fields["density"] = 1.5f;
			metrics.fields["heightPixels"] = Screen.height;
		}
		public T Call<T>(string method, params object[] args) { return (T)(object)new AndroidJavaObject(method); }
		public T Get<T>(string field) { return (T)fields[field]; }
		public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(field); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menu) { }
	}
}
