// Stand-in for Unity's UnityEngine: only the members that the app's scripts and the example call.
// Objects, components and messages work as in Unity; nothing is drawn and no level is loaded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Component
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Camera : Behaviour
	{
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class GameObject
	{
		static readonly List<GameObject> all_ = new List<GameObject>();
		readonly List<Component> components_ = new List<Component>();

		public string name;
		public bool active = true;
		public readonly Transform transform;
		public readonly Renderer renderer = new Renderer();

		public GameObject(string name)
		{
			this.name = name;
			this.transform = new Transform();
			this.transform.gameObject = this;
			all_.Add(this);
		}

		public static GameObject Find(string name)
		{
			// Inactive objects are found here too, while Unity's GameObject.Find returns only
			// active ones.
			return all_.FirstOrDefault(g => g.name == name);
		}

		// Removes the object and its descendants from the scene.
		public static void Destroy(GameObject obj)
		{
			// Unity destroys the object at the end of the frame; here the object only leaves
			// Find's list, stays active and still receives messages.
			foreach (GameObject g in obj.descendants()) {
				all_.Remove(g);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components_.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components_.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(string typeName)
		{
			return components_.FirstOrDefault(c => c.GetType().Name == typeName);
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return descendants().SelectMany(g => g.components_.OfType<T>()).ToArray();
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in descendants()) {
				g.active = state;
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		// Calls the method of that name on every component; as in Unity, an inactive object gets no message.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components_.ToList()) {
				MethodInfo method = active ? c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
				if (method != null) {
					received = true;
					method.Invoke(c, method.GetParameters().Length == 1 ? new object[] { value } : null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
			}
		}

		// This object, then its descendants.
		IEnumerable<GameObject> descendants()
		{
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.descendants()));
		}
	}

	public class Transform : Component
	{
		Transform parent_;
		public readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		public Transform parent
		{
			get { return parent_; }
			set {
				if (parent_ != null) {
					parent_.children.Remove(this);
				}
				parent_ = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(t => t.gameObject.name == name);
		}
	}

	public class Renderer
	{
		public Material material = new Material();
	}

	public class Material
	{
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Texture mainTexture;
	}

	public enum TextureFormat
	{
		ARGB32
	}

	public class Texture
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels_;
		public readonly TextureFormat format;
		public readonly bool mipmap;
		public int anisoLevel;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			this.mipmap = mipmap;
			pixels_ = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels_[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			// Coordinates outside the texture throw here, while Unity clamps or repeats them
			// according to the wrap mode.
			return pixels_[y * width + x];
		}

		// Unity uploads the pixels to the graphics card here; the stand-in has none, the pixels stay as set.
		public void Apply()
		{
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static readonly Color clear = new Color(0f, 0f, 0f, 0f);

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}
	}

	// Kept in PlayerPrefs.json in the working folder: read on first use, written on every change.
	public static class PlayerPrefs
	{
		const string path_ = "PlayerPrefs.json";
		static Dictionary<string, string> prefs_;

		static Dictionary<string, string> prefs
		{
			get {
				if (prefs_ == null) {
					prefs_ = File.Exists(path_) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path_)) : new Dictionary<string, string>();
				}
				return prefs_;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return prefs.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
			save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			// All values are stored as strings, so GetInt also parses a value stored with
			// SetString, while Unity keeps the types apart and returns the default in that case.
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue)
		{
			float value;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			save();
		}

		static void save()
		{
			File.WriteAllText(path_, JsonSerializer.Serialize(prefs));
		}
	}

	public static class Application
	{
		// The level last asked for; -1 until one is. The stand-in loads no level.
		public static int loadedLevel { get; private set; } = -1;

		public static void LoadLevel(int index)
		{
			loadedLevel = index;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute
	{
	}
}
