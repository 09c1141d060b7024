// Stand-in for the engine (UnityEngine): camera, sound, animation, particles and renderers.
// They keep their state, and sound reports what it plays on the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

	/// <summary>A side view: one world unit is pixelHeight / (2 * orthographicSize) pixels.</summary>
	public class Camera : Behaviour
	{
		internal static readonly List<Camera> all = new List<Camera>();

		public DepthTextureMode depthTextureMode;
		public int pixelWidth = 1280;
		public int pixelHeight = 720;
		public float orthographicSize = 5f;

		public static Camera main { get { return all.FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.live && c.CompareTag("MainCamera")); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float scale = pixelHeight / (2 * orthographicSize);
			return new Vector3(pixelWidth / 2f + d.x * scale, pixelHeight / 2f + d.y * scale, d.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		void Report(string what)
		{
			Debug.Print("[sound] " + what + " " + (clip != null ? clip.name : "(no clip)") + " on " + name + (loop ? ", looping" : ""));
		}

		public void Play()
		{
			if (!isActiveAndEnabled) return;
			isPlaying = true;
			Report("play");
		}
		public void PlayOneShot(AudioClip c, float volumeScale = 1f)
		{
			if (!isActiveAndEnabled) return;
			Debug.Print("[sound] play " + (c != null ? c.name : "(no clip)") + " once on " + name + ", volume " + volumeScale);
		}
		public void Pause() { if (isPlaying) { isPlaying = false; Report("pause"); } }
		public void UnPause() { if (!isPlaying && clip != null) { isPlaying = true; Report("resume"); } }
		public void Stop() { if (isPlaying) { isPlaying = false; Report("stop"); } }

		internal override void Awoken() { if (playOnAwake && enabled) Play(); }
		internal override void EnabledChanged()
		{
			if (!enabled) Stop();
			else if (playOnAwake && go.live) Play();
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
	}

	public class Material
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Behaviour
	{
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public float startWidth = 1f, endWidth = 1f;
		public void SetPositions(Vector3[] points) { positions = (Vector3[])points.Clone(); }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TrailRenderer : Renderer
	{
		public void Clear() { }
	}
}
