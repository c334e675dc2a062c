// Stand-in for the game engine's platform services: time, input, screen, application, log, resources, movies, web forms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Unsmoothed in this stub: the last frame's delta, where Unity averages it over recent
		/// frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		// 0 freezes scaled time: waits, tweens and the clock stop.
		public static float timeScale { get { return scale; } set { scale = value; } }
		internal static float realtime;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
	}

	// Set by the host for the next frame (EngineHost.PressMouse, SetTouches...).
	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static bool mouseDown, mouseUp, mouseHeld;
		internal static Vector3 mouse;

		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static bool multiTouchEnabled = true;
		/// <summary>
		/// Only the left button (0) is ever reported here, whereas Unity also reports buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public enum SystemLanguage { Spanish }

	// What the scripts ask of the platform is recorded in EngineHost for the host to read.
	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>
		/// Fixed in this stub, where Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage = SystemLanguage.Spanish;

		public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string levelName) { LoadLevel(levelName); return EngineHost.pendingLoad = new AsyncOperation(); }
		public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); }
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			EngineHost.Log.Add(message.ToString());
			Console.WriteLine(message);
		}

		// There is no screen to draw debug lines on.
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
	}

	// Assets are what the host registers with EngineHost.AddResource.
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			return EngineHost.resources.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// Done at once here, unlike Unity, whose unload finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public enum FullScreenMovieControlMode { Full }
	public enum FullScreenMovieScalingMode { AspectFit }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { EngineHost.Movies.Add(path); }
	}

	public class WWW
	{
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}

	// Keeps what is added, readable back by the host.
	public class WWWForm
	{
		public readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public readonly List<KeyValuePair<string, byte[]>> binaryData = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

		/// <summary>
		/// The file name is dropped in this stub, where Unity sends it with the upload.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { binaryData.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
	}
}
