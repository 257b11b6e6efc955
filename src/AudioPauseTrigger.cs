/*
 * Pauses the assigned AudioSource while a Player-tagged collider is inside this trigger, and plays
 * it again on exit.
 */
using UnityEngine;

public class AudioPauseTrigger : MonoBehaviour {
	
	public AudioSource myAudioSource;
	
	public void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			myAudioSource.Pause();
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			myAudioSource.Play();
		}
	}
}
