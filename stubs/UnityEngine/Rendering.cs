// Stand-in for the Unity engine, not Unity itself: sprites, the sprite renderer, the camera and
// the screen. Nothing is drawn; a sprite is a name and a size.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Bounds bounds { get; }

		public Sprite(string name, float width, float height)
		{
			this.name = name;
			bounds = new Bounds { size = new Vector3(width, height, 0) };
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;

		public int sortingOrder;

		public Color color = Color.white;
	}

	public static class Screen
	{
		public static int width { get; set; }

		public static int height { get; set; }
	}

	/// <summary>An orthographic camera: orthographicSize is half the screen's height in world units.</summary>
	public class Camera : Component
	{
		public bool orthographic;

		public float orthographicSize = 5;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}
}
