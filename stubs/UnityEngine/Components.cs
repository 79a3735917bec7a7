// Part of the stand-in for the Unity engine (no rendering or physics): cameras, renderers, materials, textures, audio, particles, bodies; they hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5;
		// as in Unity, a new camera is a perspective one with a vertical field of view of 60 degrees
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60;

		// the camera of the active object named "Main Camera", else the first enabled camera
		public static Camera main
		{
			get
			{
				// Unity goes by the MainCamera tag, not the object's name, and gives null when no
				// enabled camera has that tag, with no fallback to other cameras.
				var g = GameObject.Find("Main Camera");
				if (g && g.camera) return g.camera;
				return (Camera)Engine.comps.FirstOrDefault(c => c is Camera && ((Camera)c).enabled && c.go.activeInHierarchy);
			}
		}

		// orthographic: from the screen point's place in the camera's plane, straight ahead; perspective: from the camera through the pixel
		public Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, transform.position.z)), transform.forward);
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Ray(transform.position, transform.TransformDirection(new Vector3((2 * position.x / Engine.width - 1) * tan * Engine.width / Engine.height, (2 * position.y / Engine.height - 1) * tan, 1)));
		}
		// an orthographic view of the camera's position: the screen's height spans twice orthographicSize
		float UnitsPerPixel { get { return 2 * orthographicSize / Engine.height; } }
		/// <summary>
		/// The orthographic mapping is used even for a perspective camera, the camera's rotation is
		/// ignored, and the given z comes back as the world z; Unity projects through the real view
		/// and reads z as the distance in front of the camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 at = transform.position;
			return new Vector3(at.x + (position.x - Engine.width / 2f) * UnitsPerPixel, at.y + (position.y - Engine.height / 2f) * UnitsPerPixel, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 at = transform.position;
			return new Vector3(Engine.width / 2f + (position.x - at.x) / UnitsPerPixel, Engine.height / 2f + (position.y - at.y) / UnitsPerPixel, position.z - at.z);
		}
	}

	public class Renderer : Component
	{
		Material[] mats = { new Material() };
		[NonSerialized] bool own;
		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
		public Material material { get { return materials.Length > 0 ? mats[0] : null; } set { sharedMaterial = value; own = true; } }

		// like Unity, the renderer's own copies are made on first use
		public Material[] materials
		{
			get { if (!own) { own = true; mats = mats.Select(m => m ? (Material)m.Copy() : m).ToArray(); } return mats; }
			set { mats = value; own = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public class MeshFilter : Component { public Mesh mesh { get; set; } }
	public class Mesh : Object { }

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		internal Material() { name = "Default-Diffuse"; }
		internal override Object Copy() { var m = (Material)base.Copy(); m.props = new Dictionary<string, object>(props); return m; }
		T Get<T>(string key, T dflt) { object v; return props.TryGetValue(key, out v) ? (T)v : dflt; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return Get<Texture>("_MainTex", null); } set { props["_MainTex"] = value; } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetColor(string propertyName, Color color) { props[propertyName] = color; }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "@offset", Vector2.zero); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + "@offset"] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { props[propertyName + "@scale"] = scale; }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// sizes from a PNG header; other data gives Unity's 8x8 "unreadable" texture
		public bool LoadImage(byte[] data)
		{
			bool png = data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			w = png ? (data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19]) : 8;
			h = png ? (data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23]) : 8;
			return png;
		}

		/// <summary>
		/// Encodes a black image of the texture's size, not its pixels; Unity's EncodeToPNG writes
		/// the texture's actual pixel data.
		/// </summary>
		public byte[] EncodeToPNG() { return BlankPng(w, h); }

		// a valid black PNG of that size
		internal static byte[] BlankPng(int width, int height)
		{
			var png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			Chunk(png, "IHDR", Concat(BigEndian(width), BigEndian(height), new byte[] { 8, 2, 0, 0, 0 }));
			var rows = new byte[(width * 3 + 1) * height];
			var packed = new System.IO.MemoryStream();
			packed.WriteByte(0x78); packed.WriteByte(0x01);
			using (var deflate = new System.IO.Compression.DeflateStream(packed, System.IO.Compression.CompressionMode.Compress, true))
				deflate.Write(rows, 0, rows.Length);
			packed.Write(BigEndian(Adler(rows)), 0, 4);
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static int Adler(byte[] data)
		{
			uint a = 1, b = 0;
			foreach (var d in data) { a = (a + d) % 65521; b = (b + a) % 65521; }
			return (int)(b << 16 | a);
		}

		static void Chunk(System.IO.Stream png, string type, byte[] data)
		{
			var body = Concat(System.Text.Encoding.ASCII.GetBytes(type), data);
			uint crc = 0xFFFFFFFF;
			foreach (var d in body)
			{
				crc ^= d;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			png.Write(BigEndian(data.Length), 0, 4);
			png.Write(body, 0, body.Length);
			png.Write(BigEndian((int)~crc), 0, 4);
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static byte[] Concat(params byte[][] parts) { return parts.SelectMany(p => p).ToArray(); }
	}

	/// <summary>
	/// Every clip lasts one second here, so a non-looping source stops counting as playing one
	/// second after Play; Unity reports the clip's real duration.
	/// </summary>
	public class AudioClip : Object { public float length { get { return 1; } } }

	public class AudioSource : Behaviour
	{
		[NonSerialized] bool playing;
		[NonSerialized] float started;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public bool isPlaying { get { return playing && clip && (loop || Engine.realtime < started + clip.length); } }
		public void Play() { playing = true; started = Engine.realtime; }
		public void Stop() { playing = false; }
	}

	// the whole game's loudness: 0 silences every source
	public class AudioListener : Behaviour { public static float volume { get; set; } = 1; }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public float minEnergy { get; set; }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		public void WakeUp() { }
		/// <summary>
		/// Does nothing, so velocity never changes; in Unity the force changes the body's velocity
		/// in the physics step.
		/// </summary>
		public void AddForce(Vector3 force) { }
	}

	public class Collider : Component { public bool enabled { get; set; } = true; }
	public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }

	public class Collision
	{
		public Transform transform { get; internal set; }
		public Rigidbody rigidbody { get; internal set; }
	}
}
