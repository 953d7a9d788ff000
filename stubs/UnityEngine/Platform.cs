// Stand-in for the Unity engine's view of the phone (Application, Screen, QualitySettings, Input, Debug and
// the Java bridge): a portrait Android phone of 1080 x 1920 whose save folder, screen and touches the example
// and the tests set.
using System;
using System.Globalization;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

	public enum SystemLanguage { Belarusian, English, Russian, Ukrainian, Unknown }

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get; set; } = ".";
		public static int targetFrameRate { get; set; }

		/// <summary>From the machine's culture.</summary>
		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
					case "be": return SystemLanguage.Belarusian;
					case "en": return SystemLanguage.English;
					case "ru": return SystemLanguage.Russian;
					case "uk": return SystemLanguage.Ukrainian;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void Quit() {
			Engine.Quit();
		}
	}

	public static class Screen {
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
		public static int sleepTimeout { get; set; }
	}

	public static class QualitySettings {
		public static int vSyncCount { get; set; }
		public static int antiAliasing { get; set; }
		public static int shadowCascades { get; set; }
		public static float shadowDistance { get; set; }
	}

	public enum TouchPhase { Began }

	public enum KeyCode { Escape }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>What the player does, set by the example for one frame.</summary>
	public static class Input {
		static Touch? touch;
		static KeyCode? keyUp;

		public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
		public static Vector3 mousePosition { get { return touch.HasValue ? touch.Value.position : new Vector2(0, 0); } }

		public static Touch GetTouch(int index) {
			return touch.Value;
		}

		public static bool GetKeyUp(KeyCode key) {
			return keyUp == key;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && touch.HasValue;
		}

		public static void Press(Vector2 position) {
			touch = new Touch { phase = TouchPhase.Began, position = position };
		}

		public static void Release(KeyCode key) {
			keyUp = key;
		}

		internal static void Clear() {
			touch = null;
			keyUp = null;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.Error.WriteLine(message);
		}
	}

	/// <summary>There is no Java here: a proxy is never called back.</summary>
	public class AndroidJavaProxy {
		public AndroidJavaProxy(string javaInterface) {
		}
	}

	public class AndroidJavaObject {
		public T Call<T>(string methodName, params object[] args) {
			return default(T);
		}
	}
}
