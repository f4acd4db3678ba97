using UnityEngine;

/// <summary>
/// Plays looping music on one source and sounds on another; clips by name come from Resources.
/// </summary>
public class AudionManger : MonoBehaviour
{
	static AudionManger _inter = null;
	public static AudionManger inter {
		get {
			if (_inter == null) {
				GameObject gameObj = new GameObject ("AudionManger");
				_inter = gameObj.AddComponent<AudionManger> ();
				_inter.music = gameObj.AddComponent<AudioSource> ();
				_inter.music.mute = _musiceOff;
				_inter.sound = gameObj.AddComponent<AudioSource> ();
				DontDestroyOnLoad (gameObj);
			}
			return _inter;
		}
	}

	static bool _musiceOff;
	/// <summary>
	/// Mutes the music at once, the track playing now included.
	/// </summary>
	public static bool musiceOff {
		get {
			return _musiceOff;
		}
		set {
			_musiceOff = value;
			inter.music.mute = value;
		}
	}
	public static bool soundOff;

	AudioSource music;
	AudioSource sound;

	public void Play (string clipName, bool loop = false)
	{
		Play (Resources.Load (clipName, typeof(AudioClip)) as AudioClip, loop);
	}

	/// <summary>
	/// A looping clip is music: it replaces the music unless it is already playing. Any other
	/// clip is a sound. The last two arguments callers pass change nothing.
	/// </summary>
	public void Play (AudioClip clip, bool loop = false, bool b = false, float f = 0f)
	{
		if (clip == null)
			return;
		if (loop) {
			if (music.clip == clip && music.isPlaying)
				return;
			music.clip = clip;
			music.loop = true;
			music.Play ();
		} else if (!soundOff) {
			sound.PlayOneShot (clip);
		}
	}

	public void StopMusice ()
	{
		music.Stop ();
	}
}
