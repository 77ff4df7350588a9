// Stand-in for the Unity engine, not Unity itself: time, input, physics and the host's frame loop.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }
	}

	/// <summary>Mouse button 0 and keys, as the host sets them for the next frame.</summary>
	public static class Input
	{
		static bool isPressed;

		static bool wasPressed;

		static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) => isPressed && !wasPressed;

		public static bool GetMouseButton(int button) => isPressed;

		public static bool GetMouseButtonUp(int button) => !isPressed && wasPressed;

		public static bool GetKey(KeyCode key) => keys.Contains(key);

		public static void SetMouse(bool pressed, Vector3 screenPosition)
		{
			isPressed = pressed;
			mousePosition = screenPosition;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed)
				keys.Add(key);
			else
				keys.Remove(key);
		}

		internal static void EndFrame()
		{
			wasPressed = isPressed;
		}

		internal static void Reset()
		{
			isPressed = wasPressed = false;
			keys.Clear();
		}
	}

	public class Collider2D : Component
	{
		/// <summary>The box, centred on the object's world position.</summary>
		public Vector2 size;
	}

	public static class Physics2D
	{
		/// <summary>The active collider whose box holds the point; where several do, the one with the lowest z.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D found = null;
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
			{
				Vector3 p = c.transform.position;
				if (System.Math.Abs(point.x - p.x) <= c.size.x / 2 && System.Math.Abs(point.y - p.y) <= c.size.y / 2
					&& (found == null || p.z < found.transform.position.z))
					found = c;
			}
			return found;
		}
	}

	/// <summary>The host's part: a clean world, and frames that call Start once, then Update.</summary>
	public static class Engine
	{
		public static void Reset()
		{
			GameObject.all.Clear();
			Time.time = 0;
			Input.Reset();
			Application.Reset();
		}

		/// <summary>
		/// Runs one frame of 1/60 s on every behaviour active in hierarchy when the frame begins and
		/// still active when its turn comes.
		/// </summary>
		public static void Frame()
		{
			Time.deltaTime = 1f / 60;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (!b.gameObject.activeInHierarchy)
					continue;
				if (!b.isStarted)
				{
					b.isStarted = true;
					Call(b, "Start");
				}
				Call(b, "Update");
			}
			Input.EndFrame();
		}

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}
}
