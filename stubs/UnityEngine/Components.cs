// Stand-in for the Unity engine (not the engine itself): renderers, materials, textures, text,
// cameras, colliders, animation and sound. Nothing is drawn or played: they hold their data and
// their timing only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public TextureWrapMode wrapMode;
	}

	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture2D : Texture
	{
		internal byte[] data;

		/// <summary>
		/// Width and height are ignored in this stub, unlike Unity, which creates a texture of that
		/// size.
		/// </summary>
		public Texture2D(int width, int height) { }

		public Texture2D(string name) { this.name = name; }

		internal Texture2D(byte[] bytes, string name)
		{
			data = bytes;
			this.name = name;
		}

		/// <summary>
		/// This returns the bytes the texture was made from, or none, rather than encoding its
		/// pixels to PNG as Unity does.
		/// </summary>
		public byte[] EncodeToPNG() { return data ?? new byte[0]; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = new Color(1, 1, 1, 1);
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}

	public class Font : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		internal Material materialSlot;

		public Material material
		{
			get { return materialSlot ?? (materialSlot = new Material()); }
			set { materialSlot = value == null ? null : new Material(value); }
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Overlaps(Collider other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			Vector3 sa = transform.localScale, sb = other.transform.localScale;
			return Math.Abs(a.x - b.x) * 2 < Math.Abs(sa.x) + Math.Abs(sb.x)
				&& Math.Abs(a.y - b.y) * 2 < Math.Abs(sa.y) + Math.Abs(sb.y)
				&& Math.Abs(a.z - b.z) * 2 < Math.Abs(sa.z) + Math.Abs(sb.z);
		}

		/// <summary>A ray along z against this collider's box, seen from the front.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			Vector3 p = transform.position, s = transform.localScale;
			hit = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, p.z), distance = p.z - ray.origin.z };
			return Math.Abs(ray.origin.x - p.x) * 2 <= Math.Abs(s.x) && Math.Abs(ray.origin.y - p.y) * 2 <= Math.Abs(s.y)
				&& hit.distance <= maxDistance;
		}
	}

	public class BoxCollider : Collider { }

	/// <summary>Screen to world: 100 pixels a unit, the screen's centre in front of the camera.</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				GameObject g = Engine.objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy && o.camera && o.camera.enabled);
				return g == null ? null : g.camera;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3((p.x - Screen.width / 2f) / 100f, (p.y - Screen.height / 2f) / 100f, p.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, 0, 1)); }
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	/// <summary>Plays a clip by name or the default one; playing until the clip's length has passed
	/// (a second for a clip it doesn't hold).</summary>
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		[NonSerialized] internal float playingUntil = -1;
		public string lastPlayed;

		public bool isPlaying { get { return Time.time < playingUntil; } }

		public bool Play()
		{
			if (clip == null) return false;
			lastPlayed = clip.name;
			playingUntil = Time.time + clip.length;
			return true;
		}

		/// <summary>
		/// This returns true and plays for a second even for a clip the Animation doesn't hold,
		/// where Unity returns false.
		/// </summary>
		public bool Play(string clipName)
		{
			lastPlayed = clipName;
			playingUntil = Time.time + (clip != null && clip.name == clipName ? clip.length : 1);
			return true;
		}

		public void Stop() { playingUntil = -1; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void SetBool(string name, bool value) { bools[name] = value; }
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[NonSerialized] internal float playingUntil = -1;
		public bool isPlaying { get { return Time.time < playingUntil; } }
		public void Play() { playingUntil = clip == null ? -1 : Time.time + clip.length; }
		public void Stop() { playingUntil = -1; }
	}

	public class ParticleAnimator : Component { }

	public static class Resources
	{
		/// <summary>
		/// This does nothing, unlike Unity, which unloads the assets nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
