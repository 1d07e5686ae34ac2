// Stand-in for the Unity engine (UnityEngine): value types and the components the game uses.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float k) { return new Vector3(a.x * k, a.y * k, a.z * k); }
	}

	// Keeps Euler angles, each in 0..360.
	public struct Quaternion
	{
		Vector3 euler;

		public static Quaternion identity { get { return new Quaternion(); } }
		public Vector3 eulerAngles { get { return euler; } }

		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }

		public static Quaternion Euler(Vector3 angles) { return new Quaternion { euler = new Vector3(Wrap(angles.x), Wrap(angles.y), Wrap(angles.z)) }; }

		static float Wrap(float angle)
		{
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }

		public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
		public static Color operator -(Color x, Color y) { return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
		public static Color operator *(Color x, float k) { return new Color(x.r * k, x.g * k, x.b * k, x.a * k); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }

		// Halves round to the even number, as in Unity.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			color = source.color;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		[NonSerialized] Material[] instances;

		public Material sharedMaterial { get { return sharedMaterials.FirstOrDefault(); } set { sharedMaterials = new[] { value }; } }

		// Copies of the shared materials for this renderer alone, made on first use.
		public Material[] materials { get { return instances ?? (instances = sharedMaterials.Select(m => new Material(m)).ToArray()); } }
		public Material material { get { return materials[0]; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Font font;
		public int fontSize;
	}

	public class Font : Object
	{
		public Material material;

		public Font(string name)
		{
			this.name = name;
			material = new Material { name = name };
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	public class Collider : Component { }

	public class BoxCollider2D : Behaviour { }

	public class Rigidbody : Component
	{
		public Vector3 force;

		/// <summary>
		/// Forces are only summed here, and nothing moves the body, unlike Unity's physics.
		/// </summary>
		public void AddForce(float x, float y, float z) { force += new Vector3(x, y, z); }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool isPlaying;

		public void Play()
		{
			// isPlaying stays true until Stop is called, whatever the clip length. In Unity it
			// turns false once a clip that does not loop ends.
			isPlaying = true;
			Debug.Log("Sound: " + clip.name + " plays");
		}

		public void Stop()
		{
			isPlaying = false;
			Debug.Log("Sound: " + clip.name + " stops");
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
