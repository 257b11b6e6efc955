using UnityEngine;

/// <summary>
/// Keeps this source's volume scaled by the saved effects level, set in the editor as the full
/// volume.
/// </summary>
public class SfxAdjuster : MonoBehaviour {
	
	AudioSource myAudioSource;
	float initVolume;
	
	// Use this for initialization
	void Start () {
		myAudioSource = audio;
		initVolume = myAudioSource.volume;
		
		myAudioSource.volume = initVolume * SaveData.sfxLevel;
	}
	
	// Update is called once per frame
	void Update () {
		// Reapplied every frame so a change to the setting takes effect at once.
		myAudioSource.volume = initVolume * SaveData.sfxLevel;
	}
}
