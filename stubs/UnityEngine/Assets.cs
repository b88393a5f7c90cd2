// Stand-in for the game engine: renderers, materials, shaders, sprites, text and audio placeholders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		public Material material { get; set; }
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }

		public Color color { get; set; } = Color.white;
	}

	/// <summary>Holds a shader and float properties (nothing is drawn).</summary>
	public class Material : Object
	{
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();

		/// <summary>Host API: a placeholder material (set its name with an initializer).</summary>
		public Material()
		{
		}

		public Material(Shader shader) => this.shader = shader;

		public Shader shader { get; set; }

		public void SetFloat(int nameID, float value) => floats[nameID] = value;

		public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float v) ? v : 0;

		/// <summary>Host API: the float properties set, as "name=value".</summary>
		public IEnumerable<string> Floats
		{
			get
			{
				foreach (KeyValuePair<int, float> f in floats)
					yield return Shader.PropertyName(f.Key) + "=" + f.Value.ToString("F3", System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}

	/// <summary>Find returns only shaders the host registered.</summary>
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		Shader(string name) => this.name = name;

		/// <summary>Host API: makes a shader of that name exist (the same one on each call).</summary>
		public static Shader Register(string name)
		{
			lock (shaders)
			{
				if (!shaders.TryGetValue(name, out Shader s))
					shaders[name] = s = new Shader(name);
				return s;
			}
		}

		public static Shader Find(string name)
		{
			lock (shaders)
				return shaders.TryGetValue(name, out Shader s) ? s : null;
		}

		internal static string PropertyName(int id)
		{
			lock (ids)
				return ids.FirstOrDefault(p => p.Value == id).Key;
		}

		/// <summary>The same id for the same name, for the whole run.</summary>
		public static int PropertyToID(string name)
		{
			lock (ids)
			{
				if (!ids.TryGetValue(name, out int id))
					ids[name] = id = ids.Count + 1;
				return id;
			}
		}
	}

	public class Sprite : Object
	{
		/// <summary>Host API: a placeholder sprite.</summary>
		public Sprite(string name = "") => this.name = name;
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) => this.text = text;

		public string text { get; }
	}

	public sealed class AudioClip : Object
	{
		/// <summary>Host API: a silent clip of that length in seconds.</summary>
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	/// <summary>Makes no sound: while it plays, time runs by deltaTime * pitch, wrapping if loop, else stopping at the clip's end.</summary>
	public sealed class AudioSource : Behaviour
	{
		[NonSerialized] float position;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public float volume { get; set; } = 1;

		public float pitch { get; set; } = 1;

		[field: NonSerialized] public bool isPlaying { get; private set; }

		public float time
		{
			get => position;
			set => position = Math.Max(0, value);
		}

		public void Play() => isPlaying = clip != null;

		public void Stop()
		{
			isPlaying = false;
			position = 0;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		internal void Advance(float deltaTime)
		{
			if (!isPlaying || !enabled)
				return;
			if (clip == null)
			{
				Stop();
				return;
			}
			position += deltaTime * pitch;
			if (position < clip.length)
				return;
			if (loop && clip.length > 0)
				position %= clip.length;
			else
				Stop();
		}
	}
}
