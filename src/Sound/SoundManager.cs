using System.Collections.Generic;
using UnityEngine;

namespace Com.Obdalio.Sound
{
	/// <summary>
	/// Plays the game's sounds by SoundID: music on one source, which a new music replaces, and
	/// effects on another. The clips are placeholders named after their SoundID.
	/// </summary>
	public class SoundManager
	{
		public static readonly SoundManager Instance = new SoundManager();

		private const string NAME = "SoundManager";
		private const int FREQUENCY = 44100;

		private readonly Dictionary<SoundID, AudioClip> _clips = new Dictionary<SoundID, AudioClip>();
		private AudioSource _musicSource;
		private AudioSource _effectSource;

		private SoundManager()
		{
		}

		/// <summary>
		/// Plays the sound after delay seconds; an effect plays over the others, a music (isEffect
		/// false) replaces the music playing, looping when isLoop.
		/// </summary>
		public void Play(SoundID id, bool isLoop = false, float delay = 0f, bool isEffect = true)
		{
			CreateSources();
			AudioSource source = isEffect ? _effectSource : _musicSource;
			source.Stop();
			source.clip = GetClip(id);
			source.loop = isLoop;
			source.PlayDelayed(delay);
		}

		private void CreateSources()
		{
			// The Unity null check also catches a kept object destroyed with its world.
			if (_musicSource == null || _effectSource == null)
			{
				GameObject obj = new GameObject(NAME);
				Object.DontDestroyOnLoad(obj);
				_musicSource = obj.AddComponent<AudioSource>();
				_effectSource = obj.AddComponent<AudioSource>();
			}
		}

		private AudioClip GetClip(SoundID id)
		{
			AudioClip clip;
			if (!_clips.TryGetValue(id, out clip) || clip == null)
			{
				clip = AudioClip.Create(id.ToString(), FREQUENCY, 1, FREQUENCY, false);
				_clips[id] = clip;
			}
			return clip;
		}
	}
}
