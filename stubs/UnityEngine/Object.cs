// Stand-in for the Unity engine, not Unity itself: objects, components and behaviours, with only
// what the game's scripts and the start call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// Copies a prefab with its children under parent; the copies' public fields that point
		/// inside the prefab point into the copy.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = original.Copy(parent, map);
			foreach (object o in map.Values)
			{
				if (!(o is MonoBehaviour))
					continue;
				foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					object value = f.GetValue(o);
					if (value is Object[] items)
					{
						var copies = (Object[])items.Clone();
						for (int i = 0; i < items.Length; i++)
							if (items[i] != null && map.TryGetValue(items[i], out object item))
								copies[i] = (Object)item;
						f.SetValue(o, copies);
					}
					else if (value != null && map.TryGetValue(value, out object mapped))
						f.SetValue(o, mapped);
				}
			}
			return copy;
		}

		/// <summary>
		/// Unity defers destruction until after the current update loop. This stub at once
		/// deactivates the object, unparents it and drops it and its children from the object list.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			obj.SetActive(false);
			obj.transform.parent = null;
			obj.Forget();
		}

		/// <summary>The components of type T on objects active in hierarchy, in creation order.</summary>
		public static T[] FindObjectsOfType<T>() where T : class
		{
			var found = new List<T>();
			foreach (GameObject o in GameObject.all)
				if (o.activeInHierarchy)
					foreach (Component c in o.components)
						if (c is T t)
							found.Add(t);
			return found.ToArray();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject>();

		internal List<Component> components = new List<Component>();

		bool isActive = true;

		public string tag = "Untagged";

		public Transform transform { get; }

		public GameObject gameObject => this;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public bool activeSelf => isActive;

		public bool activeInHierarchy => isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			isActive = value;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>
		/// An undefined tag gives null here; Unity throws instead.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject o in all)
				if (o.tag == tag && o.activeInHierarchy)
					return o;
			return null;
		}

		internal GameObject Copy(Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(name) { tag = tag, isActive = isActive };
			copy.transform.localPosition = transform.localPosition;
			copy.transform.parent = parent;
			map[this] = copy;
			map[transform] = copy.transform;
			foreach (Component c in components)
			{
				if (c == transform)
					continue;
				Component n = c.Clone(copy);
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in transform.children)
				child.gameObject.Copy(copy.transform, map);
			return copy;
		}

		internal void Forget()
		{
			all.Remove(this);
			foreach (Transform child in transform.children)
				child.gameObject.Forget();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Clone(GameObject owner)
		{
			var c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool isStarted;
	}

	public class Transform : Component
	{
		Transform pParent;

		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		/// <summary>The world position: the sum of the local positions up the parents.</summary>
		public Vector3 position => pParent == null ? localPosition : pParent.position + localPosition;

		public Transform parent
		{
			get { return pParent; }
			// Unity's parent setter keeps the world position by changing localPosition. This stub
			// keeps localPosition, so the world position moves with the new parent.
			set
			{
				pParent?.children.Remove(this);
				pParent = value;
				pParent?.children.Add(this);
			}
		}
	}
}
