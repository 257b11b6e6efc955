/*
 * Runs a single conversation when the player enters this trigger. Each Interact press moves to the
 * next entry of speechText and focusPic, which are pushed to the camera's DialogGUI every frame.
 * While it runs, the player component is disabled and enemy speed is zero. After the last entry,
 * or when the player leaves the trigger, both are restored and the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class InteractionDialog : MonoBehaviour {

	DialogGUI dlg;
	int dlgCount;
	public string[] speechText;
	public Texture[] focusPic;
	bool activated;
	public static bool inDialog = false;
	
	void Awake () {
		dlg = GameObject.FindWithTag("MainCamera").GetComponent<DialogGUI>();
	}
	
	// Update is called once per frame
	void Update () {
	
		if(activated){	
			if(dlgCount >= 0){
				PlayerController.activePlayer.enabled = false;
				PlayerController.enemySpeed = 0;
			}
			// The press advances while entries remain and ends the dialog on the last one; with
			// three entries, presses move 0 to 1 to 2 and the third press closes it.
			if(Input.GetKeyDown(CustomInput.GetKey("Interact")) && dlgCount < speechText.Length-1){
						dlgCount++;
			}else if(Input.GetKeyDown(CustomInput.GetKey("Interact"))){
				dlg.ClearDlg();
				activated = false;
				StartCoroutine(DestroyMe());
				PlayerController.activePlayer.enabled = true;
				PlayerController.enemySpeed = 1;
			}
			// Both arrays share one index, so focusPic needs at least as many entries as
			// speechText.
			dlg.SetDlg(focusPic[dlgCount], speechText[dlgCount]);
		}
	}
	
	/// <summary>
	/// inDialog stays true for half a second after the final press, and only then is the object
	/// destroyed.
	/// </summary>
	IEnumerator DestroyMe(){
		yield return new WaitForSeconds(0.5f);
		inDialog = false;
		Destroy(gameObject);
	}
	
		void OnTriggerEnter(Collider collision) {
		if (collision.tag == "Player") {
			activated = true;
			inDialog = true;
			dlg.ShowDlg();
		}
	}
	
	void OnTriggerExit(Collider collision) {
		if (collision.tag == "Player") {
			PlayerController.activePlayer.enabled = true;
			PlayerController.enemySpeed = 1;
			dlg.ClearDlg();
			dlgCount = 0;
			inDialog = false;
			Destroy(gameObject);
			activated = false;
		}
    }
}
