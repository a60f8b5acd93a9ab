// Stand-in for the game engine's built-in components (not the real engine): Camera, AudioSource,
// TrailRenderer, ParticleSystem and Animator keep state only; nothing is drawn or heard.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		// The first live Camera on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					if (go.destroyed || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c is not null) return c;
				}
				return null;
			}
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool mute;

		bool playing, paused;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
			paused = false;
		}

		public void Stop()
		{
			playing = paused = false;
		}

		public void Pause()
		{
			if (!playing) return;
			playing = false;
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			playing = true;
			paused = false;
		}

		// What one-shots were started, so the start program can tell what would have been heard.
		public readonly System.Collections.Generic.List<AudioClip> oneShots = new System.Collections.Generic.List<AudioClip>();

		public void PlayOneShot(AudioClip oneShot)
		{
			oneShots.Add(oneShot);
		}
	}

	public sealed class TrailRenderer : Component
	{
		public void Clear()
		{
		}
	}

	public sealed class ParticleSystem : Component
	{
		bool playing = true;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public sealed class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
		}
	}
}
