using UnityEngine;

/// <summary>
/// Keeps this source's volume scaled by the saved music level, set in the editor as the full
/// volume.
/// </summary>
public class MusicAdjuster : MonoBehaviour {

	AudioSource myAudioSource;
	float initVolume;

	// Use this for initialization
	void Start () {
		myAudioSource = audio;
		initVolume = myAudioSource.volume;

		myAudioSource.volume = initVolume * SaveData.musicLevel;
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so a change to the setting takes effect at once.
		myAudioSource.volume = initVolume * SaveData.musicLevel;
	}
}
