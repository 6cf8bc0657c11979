/*
 * Any button click destroys this panel and returns to the main menu.
 */
using UnityEngine;

public class Information : MonoBehaviour {

	
	void Start() {
		
	}
	
	void ButtonMessage() {
		NGUITools.Destroy( this.gameObject );
		
		UIManager.UIManagerScript.UpdateMenu( UIManager.UIState.MainMenu );
	}
}
