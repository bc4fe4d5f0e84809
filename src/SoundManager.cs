/*
 * Plays sound effects through one shared AudioSource reached through instance, and both play
 * methods return at once while GameData.sounds is false.
 */
using System;
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	
	
	public static SoundManager _instance;
	
	public static bool isActive {
		get { return _instance != null; }
	}
	
	/// <summary>
	/// Unlike the other managers, this creates a persistent object holding a SoundManager, with an
	/// AudioSource for its effects, when none exists in the scene.
	/// </summary>
	public static SoundManager instance {
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if (_instance == null)
				{
					GameObject _sound_manager = new GameObject("_soundmanager");
  
					DontDestroyOnLoad(_sound_manager);
  
					_instance = _sound_manager.AddComponent<SoundManager>();
					_instance.efxSource = _sound_manager.AddComponent<AudioSource>();
				}
			}
			
			return _instance;
		}
	}
	
	public AudioSource efxSource;
	public AudioSource musicSource;
	
	/// <summary>
	/// Bounds for the random pitch in RandomizeSfx; .95 to 1.05 shifts the pitch by up to 5% either
	/// way.
	/// </summary>
	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;

	
	public void PlaySingle(AudioClip clip)
	{
		
		if (!GameData.sounds) {
			
			return;
			
		}
		
		efxSource.clip = clip;
		efxSource.Play();
	}
	
	public void RandomizeSfx(params AudioClip[] clips)
	{
		
		if (!GameData.sounds) {
			
			return;
			
		}

		// The int overload of Random.Range excludes its max, so the index stays inside clips. With
		// no clips the index is 0 and the array access throws.
		int randomIndex = UnityEngine.Random.Range(0, clips.Length);
		float randomPitch = UnityEngine.Random.Range(lowPitchRange, highPitchRange);

		// The pitch stays on efxSource, so a later PlaySingle also plays at it.
		efxSource.pitch = randomPitch;
		efxSource.clip = clips[randomIndex];
		efxSource.Play();
	}
	
}
