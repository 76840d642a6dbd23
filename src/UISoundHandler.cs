/*
 * Loads a clip by key from NBAssetBundleManager and plays it through the required
 * AudioSourceManager found in Awake.
 */
using UnityEngine;
using renrivel;

[RequireComponent(typeof(AudioSourceManager))]
public class UISoundHandler : MonoBehaviourSingleton<UISoundHandler>
{
	private AudioSourceManager asManager;

	void Start()
	{

	}

	void Update()
	{

	}
	
	void Awake()
	{
		asManager = GetComponent<AudioSourceManager>();
	}
	
	public void StopAllSound()
	{
		if(asManager != null)
		{
			asManager.stopAllSound();
		}
	}

	public AudioSource playSound(string key, UnityEngine.Audio.AudioMixerGroup forceGroup = null, bool loop = false)
	{
		// A second, separate switch: the GameSound pref must be 1, and AudioSourceManager.play
		// also checks its own flag.
		if (PlayerPrefs.GetInt("GameSound", 1) != 1)
			return null;

		Debug.Log($"----------- PlaySound:{key}");
		AudioClip clip = NBAssetBundleManager.GetSingleton().LoadAsset<AudioClip>(key);
		if (clip != null)
		{
			// Pitch and volume take play's defaults of 1; returns null when the clip fails to
			// load.
			return asManager.play(clip, loop, forceGroup:forceGroup);
		}
		return null;
	}
}
