/*
 * Activates the linked model and its children on enable, and deactivates them on disable.
 */
using UnityEngine;

public class DependentModel : MonoBehaviour {

	public GameObject model;
	
	void OnEnable(){
		if(model!=null){
			model.SetActiveRecursively(true);
		}
	}
		
	void OnDisable(){
		if(model!=null){
			model.SetActiveRecursively(false);
		}
	}
		
}
