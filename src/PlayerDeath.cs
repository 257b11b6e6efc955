using UnityEngine;

public class PlayerDeath : MonoBehaviour
{
	/// <summary>
	/// Starts at 1 so each loaded level opens black and fades to white.
	/// </summary>
	float deathT = 1;
	static bool deathActive;
	static AudioSource myAudioSource;

	public static bool DeathActive
	{
		get { return deathActive; }
	}

	void Start()
	{
		myAudioSource = audio;
		// An enemy that runs after this script may call Die in the frame that reloads; that call
		// must not carry a death into the level that opens.
		deathActive = false;
	}

	void Update()
	{
		if (deathActive == true)
		{
			deathT += Time.deltaTime;
			deathT = Mathf.Min(1, deathT);
			VisibilityCulling.activeVisibilityCulling.stencilTint = Color.Lerp(Color.white, Color.black, deathT);
			if (deathT >= 1)
			{
				Application.LoadLevel(Application.loadedLevel);
				// The flag is static and survives the reload, so it is cleared here and again at Start.
				deathActive = false;
			}
		}
		else if (deathT > -0.5)
		{
			deathT -= Time.deltaTime;
			// Lerp clamps below 0; after a death, reaching full black takes 1.5 seconds.
			deathT = Mathf.Max(-0.5f, deathT);
			VisibilityCulling.activeVisibilityCulling.stencilTint = Color.Lerp(Color.white, Color.black, deathT);
		}
	}

	public static void Die()
	{
		// Repeat calls while a death is underway are ignored. The player may also be disabled by a
		// vacuum pull or a look turn, so that is no sign of a death.
		if (!deathActive)
		{
			deathActive = true;
			PlayerController.activePlayer.enabled = false;
		}
	}
}
