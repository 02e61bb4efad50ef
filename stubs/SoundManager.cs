// Stand-in for Sound Manager Pro (a sound device): not the asset. It plays nothing and keeps
// what is playing, so the host can see it.
using System.Collections.Generic;
using UnityEngine;

public enum SoundDuckingSetting { DoNotDuck }

public delegate void SongCallBack();

public static class SoundManager
{
	/// <summary>The effects playing now, by name.</summary>
	public static readonly List<string> playing = new List<string>();
	public static AudioClip music;
	public static float musicVolume = 1;

	public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue,
		Vector3 location = default(Vector3), SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck,
		float duckVolume = 0f, float duckPitch = 1f)
	{
		playing.Add(clipName);
	}

	public static void StopSFX() { playing.Clear(); }
	public static void StopSFX(string clipName) { playing.RemoveAll(n => n == clipName); }
	public static void Play(AudioClip clip, bool loop) { music = clip; }
	public static void SetVolumeMusic(float volume) { musicVolume = volume; }
}
