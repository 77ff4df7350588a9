// Stand-in for the Unity engine, not Unity itself: the application, the log and sound. Nothing is
// heard; what would be played or opened is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>The folder for the save files, which the host sets.</summary>
		public static string persistentDataPath;

		public static List<string> openedURLs = new List<string>();

		public static bool isQuitCalled;

		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL " + url);
			openedURLs.Add(url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application.Quit");
			isQuitCalled = true;
		}

		internal static void Reset()
		{
			openedURLs.Clear();
			isQuitCalled = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public class AudioClip : Object
	{
		/// <summary>In seconds.</summary>
		public float length { get; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		bool isOn;

		float fStartTime;

		/// <summary>Playing from Play until Pause or the clip's end.</summary>
		public bool isPlaying => isOn && Time.time - fStartTime < clip.length;

		public void Play()
		{
			Console.WriteLine("AudioSource.Play " + clip.name);
			isOn = true;
			fStartTime = Time.time;
		}

		public void Pause()
		{
			Console.WriteLine("AudioSource.Pause " + clip.name);
			isOn = false;
		}
	}
}
