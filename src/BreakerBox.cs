/*
 * Ends a level when the player stands in the trigger zone holding the item named CircuitBreaker
 * and presses Interact. Player control is disabled, a sound plays, and the visibility camera's
 * background fades from black to white over two seconds. Then a stat is submitted and
 * nextLevelName loads.
 */
using UnityEngine;

public class BreakerBox : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
		myAudioSource = audio;
		visibilityCamera = GameObject.FindWithTag("VisibilityCamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(playerInZone)
		{
			// Sent every frame the player stays in the zone, so any Activate receiver on this
			// object keeps running.
			gameObject.SendMessage("Activate");
		}
		
		if(playerInZone && !transition && Input.GetKeyDown(CustomInput.GetKey("Interact")) && PlayerInventory.activeInventory.GetCurItemName() == "CircuitBreaker")
		{
			PlayerController.activePlayer.enabled = false;
			myAudioSource.Play();
			transition = true;
		}
		
		if(transition)
		{
			transitionTimer += Time.deltaTime;
			
			visibilityCamera.backgroundColor = Color.Lerp(Color.black, Color.white, transitionTimer / transitionTime);
			if(transitionTimer > transitionTime)
			{
				Kongregate.SubmitStat(LevelStatName, 1);
				
				Application.LoadLevel(nextLevelName);
			}
		}
	}
	
	private Camera visibilityCamera;
	
	private AudioSource myAudioSource;
	public string nextLevelName;
	private float transitionTimer;
	private bool transition;
	private float transitionTime = 2;
	private bool playerInZone;
	
	public string LevelStatName = "";
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			playerInZone = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			playerInZone = false;
		}
	}
}
