// Stand-in for Unity's assets and scene components that draw or sound: materials, textures, sprites,
// fonts, clips, renderers, lights, audio sources, animators, particle systems. Nothing is drawn or
// played: each keeps its state, and the player prints what is played.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Shader : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; shader = source.shader; }
		public Material() { }
		/// <summary>
		/// The offset is dropped in this stub; in Unity it shifts the named texture property of the
		/// material.
		/// </summary>
		public void SetTextureOffset(string prop, Vector2 offset) { }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		/// A blank capture: there is no renderer, so read pixels are white.
		Color32[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width; this.height = height;
			pixels = new Color32[width * height];
		}
		/// <summary>
		/// The source rectangle and destination offset are ignored in this stub, so the whole
		/// texture turns white, whereas Unity copies that region of the screen to that position.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color32(255, 255, 255, 255);
		}
		public void Apply() { }

		/// A real PNG (8-bit RGB) of the pixels.
		public byte[] EncodeToPNG()
		{
			// Only red, green and blue are written, so alpha is lost, unlike Unity, whose PNG of
			// an RGBA32 texture keeps it.
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { var p = pixels[y * width + x]; raw.WriteByte(p.r); raw.WriteByte(p.g); raw.WriteByte(p.b); }
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			WriteInt(header, width); WriteInt(header, height);
			header.Write(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteInt(Stream s, int v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			var td = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) td[i] = (byte)type[i];
			Array.Copy(data, 0, td, 4, data.Length);
			s.Write(td);
			WriteInt(s, (int)Crc(td));
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (var b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return ~c;
		}

		/// Reads the size of a PNG or JPEG; false (and an 8×8 texture) when the data is neither.
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data != null && data.Length > 24 && data[0] == 137 && data[1] == 80)
			{
				w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			}
			else if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				for (int i = 2; i + 8 < data.Length;)
				{
					if (data[i] != 0xFF) break;
					int marker = data[i + 1], len = (data[i + 2] << 8) | data[i + 3];
					if (marker >= 0xC0 && marker <= 0xC3) { h = (data[i + 5] << 8) | data[i + 6]; w = (data[i + 7] << 8) | data[i + 8]; break; }
					i += 2 + len;
				}
			}
			bool ok = w > 0 && h > 0;
			width = ok ? w : 8; height = ok ? h : 8;
			pixels = new Color32[width * height];
			return ok;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// Rect and pivot are ignored in this stub, while Unity's sprite takes that region of the
		/// texture and that pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture?.name }; }
	}
	public class Font : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat = new Material();
		[NonSerialized] bool instanced;
		/// This renderer's own copy of its material, made on first use, as in Unity.
		public Material material
		{
			get { if (!instanced) { mat = new Material(mat); instanced = true; } return mat; }
			set { mat = value; instanced = false; }
		}
		public Material sharedMaterial { get { return mat; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public enum LightType { Spot, Directional, Point }
	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public LightType type = LightType.Directional;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Engine.Output("[Sound] " + name + " plays " + (clip ? clip.name : "nothing")); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; Engine.Output("[Sound] " + name + " paused"); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { Engine.Output("[Sound] plays " + (c ? c.name : "nothing")); }
		/// <summary>
		/// The volume is ignored in this stub; Unity plays the clip at that volume.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { PlayClipAtPoint(c, position); }
	}

	public enum AvatarTarget { Root }
	public struct MatchTargetWeightMask
	{
		public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { }
	}
	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) { return stateName == name; }
		public bool IsTag(string tag) { return false; }
	}
	/// Keeps its parameters; plays no animation.
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "Base Layer.Idle";
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { stateName = state }; }
		public bool IsInTransition(int layer) { return false; }
		public void MatchTarget(Vector3 position, Quaternion rotation, AvatarTarget target, MatchTargetWeightMask mask, float start, float end) { }
	}

	public class ParticleSystem : Component
	{
		public int maxParticles = 1000;
		public float duration = 1f;
		float playedAt = -1f;
		public bool isPlaying { get { return playedAt >= 0f && Time.time - playedAt < duration; } }
		public void Play() { playedAt = Time.time; }
		public void Simulate(float t) { }
		public bool IsAlive() { return isPlaying; }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
}
