// Stand-in for Unity's rendering, audio, animation and particle components: state only (enabled,
// colour, texture, volume, isPlaying, ...), no pixels or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 256;
		public int height { get; set; } = 256;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int w, int h) { width = w; height = h; }
	}
	public class AudioClip : Object
	{
		public float length { get; set; } = 1;
		public int frequency { get; set; } = 44100;
		public int samples { get { return (int)(length * frequency); } }
	}
	/// <summary>A movie plays for its duration in game time.</summary>
	public class MovieTexture : Texture
	{
		bool playing;
		float startedAt;
		public float duration { get; set; } = 1;
		public AudioClip audioClip { get; set; }
		public bool isPlaying { get { return playing && Time.time - startedAt < duration; } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		public int maximumLOD { get; set; } = 1000;
		/// <summary>Shaders exist by name: the first lookup of a name makes it.</summary>
		public static Shader Find(string name) {
			Shader s;
			// Shader.Find in Unity returns null when no shader has the name, but here a name that
			// has not been seen before is stored and returned as a new shader, so lookups never
			// fail.
			if (!known.TryGetValue(name, out s)) known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; mainTexture = m.mainTexture; color = m.color; name = m.name; }
		public Shader shader { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetFloat(string n, float v) { floats[n] = v; }
		public float GetFloat(string n) { float v; return floats.TryGetValue(n, out v) ? v : 0; }
		public void SetTexture(string n, Texture t) { textures[n] = t; }
		public Texture GetTexture(string n) { Texture t; return textures.TryGetValue(n, out t) ? t : null; }
		public void SetColor(string n, Color c) { colors[n] = c; }
		public Color GetColor(string n) { Color c; return colors.TryGetValue(n, out c) ? c : Color.white; }
		/// <summary>
		/// Texture scale and offset are discarded by these two empty setters, whereas Unity stores
		/// them on the material for the named texture property.
		/// </summary>
		public void SetTextureScale(string n, Vector2 v) { }
		public void SetTextureOffset(string n, Vector2 v) { }
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		bool instanced;
		public bool enabled { get; set; } = true;
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value ?? new Material[0]; instanced = false; } }
		public Material sharedMaterial {
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = false; }
		}
		/// <summary>Reading material makes the renderer's own copies, as Unity does.</summary>
		public Material[] materials {
			get { if (!instanced) { shared = shared.Select(m => m == null ? null : new Material(m)).ToArray(); instanced = true; } return (Material[])shared.Clone(); }
			set { shared = value ?? new Material[0]; instanced = true; }
		}
		public Material material {
			get { if (shared.Length == 0) shared = new Material[] { new Material() }; return materials[0]; }
			set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; instanced = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class ParticleRenderer : Renderer { public float lengthScale { get; set; } = 2; }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();
		public Camera() { all.Add(this); }
		public static Camera main { get { all.RemoveAll(c => c.destroyed); return all.FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera"); } }
		public static Camera mainCamera { get { return main; } }
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float[] layerCullDistances { get; set; } = new float[32];
		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerPause { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; time = 0; }
		internal override void EngineAwake() { if (playOnAwake && clip != null) Play(); }
		/// <summary>
		/// The delay argument is ignored and the clip starts at once, whereas Unity waits the given
		/// number of samples before playing.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		/// <summary>No sound is mixed: the spectrum is flat at the volume while a clip plays.</summary>
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window) {
			for (int i = 0; i < samples.Length; i++) samples[i] = isPlaying && (!AudioListener.pause || ignoreListenerPause) ? volume / (i + 1) : 0;
		}
		internal override void EngineUpdate() {
			if (isPlaying && clip != null && (!AudioListener.pause || ignoreListenerPause)) {
				time += Time.deltaTime * pitch;
				if (time >= clip.length) { if (loop) time -= clip.length; else { isPlaying = false; time = 0; } }
			}
		}
	}
	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }
	public class AudioListener : Behaviour
	{
		public static bool pause { get; set; }
		public static float volume { get; set; } = 1;
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	/// <summary>A call a clip makes to its object's scripts when its time passes.</summary>
	public class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public int intParameter { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public float length { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float time { get; set; }
		public float speed { get; set; } = 1;
		public float length { get { return clip.length; } }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>Legacy Animation: clips play for their length, queued ones follow.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationState> states = new List<AnimationState>();
		[SerializeField] List<string> queue = new List<string>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationState this[string n] { get { return states.FirstOrDefault(s => s.name == n); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		/// <summary>
		/// The first and last frame arguments are ignored and the whole clip is added, whereas
		/// Unity adds only that frame range of the clip.
		/// </summary>
		public void AddClip(AnimationClip c, string n, int firstFrame, int lastFrame) { AddClip(c, n); }
		public void AddClip(AnimationClip c, string n) {
			states.RemoveAll(s => s.name == n);
			states.Add(new AnimationState { clip = c, name = n, wrapMode = c.wrapMode });
			if (clip == null) clip = c;
		}
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool Play() { return clip != null && Play(states.FirstOrDefault(s => s.clip == clip)?.name ?? clip.name); }
		public bool Play(string n) {
			var s = this[n];
			if (s == null) return false;
			foreach (var o in states) o.enabled = false;
			queue.Clear();
			s.enabled = true; s.time = 0;
			return true;
		}
		public AnimationState PlayQueued(string n) {
			if (!isPlaying) { Play(n); return this[n]; }
			queue.Add(n);
			return this[n];
		}
		public void Stop() { foreach (var s in states) { s.enabled = false; s.time = 0; } queue.Clear(); }
		public void Stop(string n) { var s = this[n]; if (s != null) s.enabled = false; }
		bool started;
		internal override void EngineUpdate() {
			if (!started) { started = true; if (playAutomatically && clip != null && !isPlaying) Play(); }
			foreach (var s in states.Where(x => x.enabled).ToList()) {
				float before = s.time;
				s.time += Time.deltaTime * s.speed;
				foreach (AnimationEvent e in s.clip.events.Where(e => e.time > before && e.time <= s.time || (before == 0 && e.time == 0)).ToList())
					gameObject.SendMessage(e.functionName, e, SendMessageOptions.RequireReceiver);
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (s.time < s.length || w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever) continue;
				s.enabled = false;
				if (queue.Count > 0) { string next = queue[0]; queue.RemoveAt(0); var q = this[next]; if (q != null) { q.enabled = true; q.time = 0; } }
			}
		}
	}

	/// <summary>Plays for its duration, or on and on when it loops.</summary>
	public class ParticleSystem : Component
	{
		bool playing;
		float startedAt;
		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5;
		public bool playOnAwake { get; set; } = true;
		public void Play() { playing = true; startedAt = Time.time; }
		internal override void EngineAwake() { if (playOnAwake) Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		/// <summary>
		/// Clear and Emit do nothing here; in Unity, Clear removes the live particles and Emit
		/// spawns the given count of particles at once.
		/// </summary>
		public void Clear() { }
		public void Emit(int count) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public void Emit() { }
	}

	public class GUIElement : Behaviour
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		/// <summary>Whether a screen point falls on the element: its pixel inset placed at its
		/// position in viewport units.</summary>
		public bool HitTest(Vector3 p) {
			Rect r = GetScreenRect();
			return enabled && gameObject.activeInHierarchy && r.Contains(p);
		}
		public bool HitTest(Vector3 p, Camera c) { return HitTest(p); }
		/// <summary>
		/// A plain element, a GUIText included, gets a zero-sized rect here, so HitTest never
		/// succeeds for it; Unity tests a GUIText against the bounds of its text.
		/// </summary>
		public virtual Rect GetScreenRect() {
			Vector3 pos = transform.position;
			return new Rect(pos.x * Screen.width, pos.y * Screen.height, 0, 0);
		}
	}
	public class GUITexture : GUIElement
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public override Rect GetScreenRect() {
			Vector3 pos = transform.position;
			Rect i = pixelInset;
			return new Rect(pos.x * Screen.width + i.x, pos.y * Screen.height + i.y, i.width, i.height);
		}
	}
	public class Font : Object { }
	public class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public Material material { get; set; } = new Material();
	}
}
