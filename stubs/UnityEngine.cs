// Plain stand-in for the Unity engine, a host that can't be had here: only what the plugin and the example use.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void Destroy(Object obj)
		{
			// Unity destroys an object only after the current frame's updates. This stub takes it
			// out of the scene list at once, so GameObject.Find misses it straight after.
			GameObject.scene.Remove(obj as GameObject);
		}
	}

	public enum PrimitiveType { Plane }

	public class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();
		public readonly Transform transform = new Transform();

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value) => activeSelf = value;

		public static GameObject Find(string name) => scene.Find(o => o.activeSelf && o.name == name);

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject primitive = new GameObject(type.ToString());
			primitive.AddComponent<Renderer>();
			return primitive;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		// As the engine does, a component's Awake runs once it is added.
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			components.Add(component);
			typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			return component;
		}
	}

	public class Component : Object
	{
	}

	public class MonoBehaviour : Component
	{
		// Runs the coroutine to its end at once.
		public void StartCoroutine(IEnumerator routine)
		{
			// Unity runs a coroutine up to its first yield and resumes it on later frames,
			// returning a Coroutine. This stub runs every step within the call and returns
			// nothing.
			while (routine.MoveNext())
			{
			}
		}
	}

	public class Transform
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation = new Quaternion(0f, 0f, 0f, 1f);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) => (this.x, this.y) = (x, y);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) => (this.x, this.y, this.width, this.height) = (x, y, width, height);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);

		// Rotates about Z, then X, then Y, in degrees.
		public static Quaternion Euler(float x, float y, float z)
		{
			double h = Math.PI / 360;
			double cx = Math.Cos(x * h), sx = Math.Sin(x * h), cy = Math.Cos(y * h), sy = Math.Sin(y * h), cz = Math.Cos(z * h), sz = Math.Sin(z * h);
			return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz), (float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
		}

		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
	}

	public enum FilterMode { Point, Bilinear }

	public class Texture2D : Object
	{
		public int width, height;
		public FilterMode filterMode = FilterMode.Bilinear;

		public Texture2D(int width, int height) => (this.width, this.height) = (width, height);
	}

	public static class ImageConversion
	{
		// Takes the size from the PNG's header; the pixels aren't kept.
		public static bool LoadImage(this Texture2D texture, byte[] data)
		{
			texture.width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			texture.height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}

	public class Shader : Object
	{
		/// <summary>
		/// Unity gives null for a shader name it can't find, but this stub always returns a new
		/// Shader.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Texture2D mainTexture;

		public Material(Shader shader)
		{
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class AssetBundle : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource
	{
		public AudioClip clip;
		public float volume = 1f;
		public float reverbZoneMix = 1f;
	}

	public class WWW : IDisposable
	{
		// Reads the file; the clip keeps none of its samples.
		public WWW(string path) => File.ReadAllBytes(path);

		public AudioClip GetAudioClip(bool threeD, bool stream) => new AudioClip();

		public void Dispose()
		{
		}
	}
}

namespace UnityEngine.Events
{
	public class UnityEvent
	{
	}
}
