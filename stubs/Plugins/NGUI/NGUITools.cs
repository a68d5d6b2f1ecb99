// Stand-in for the NGUI Unity asset: NGUITools, the UI sound player (audio is a device stand-in).
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;
	static AudioSource mSource;

	// Plays the clip once at soundVolume on one kept AudioSource; a silent volume plays nothing.
	public static AudioSource PlaySound(AudioClip clip)
	{
		if (clip == null || soundVolume < 0.01f) return null;
		if (mSource == null)
		{
			GameObject go = new GameObject("NGUITools sound");
			Object.DontDestroyOnLoad(go);
			mSource = go.AddComponent<AudioSource>();
		}
		mSource.volume = soundVolume;
		mSource.PlayOneShot(clip);
		return mSource;
	}
}
