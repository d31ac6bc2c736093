/*
 * Builds the save-me screen. ShowMenu clones the background, the save and finish buttons and the
 * diamond display at x -5000. It then sets SAVE_ME_MENU, so Escape leads on to the end menu, and
 * writes the current diamond count. HideMenu destroys the clones. ActivitiesStack calls ShowMenu
 * again when backing out of the buy menu.
 */
using UnityEngine;

public class SaveMenu : MonoBehaviour {

	public GameObject menuBgObject;
	public GameObject btnSaveObject;
	public GameObject btnFinishObject;
	public GameObject btnDiamondIconObject;
	public GameObject btnDiamondTextObject;
	
	private GameObject menuBg;
	private GameObject btnSave;
	private GameObject btnFinish;
	private GameObject btnDiamondIcon;
	private GameObject btnDiamondText;

	public void ShowMenu () {
		Vector3 showPosition = new Vector3();
		showPosition.x = -5000f;

		menuBg = (GameObject)Instantiate(menuBgObject, showPosition, transform.rotation);
		btnSave = (GameObject)Instantiate(btnSaveObject, showPosition, transform.rotation);
		btnFinish = (GameObject)Instantiate(btnFinishObject, showPosition, transform.rotation);
		btnDiamondIcon = (GameObject)Instantiate(btnDiamondIconObject, showPosition, transform.rotation);
		btnDiamondText = (GameObject)Instantiate(btnDiamondTextObject, showPosition, transform.rotation);

		ActivitiesStack activities = ActivitiesStack.Instance;
		// Set after the clones exist, so a back step from here always has a menu to hide.
		activities.SetState (ActivitiesStack.ActivityState.SAVE_ME_MENU);

		// DiamondsCtrl must sit on this same GameObject, or this call fails.
		DiamondsCtrl diamonds = this.GetComponent<DiamondsCtrl> ();
		int amount = diamonds.GetDiamondsAmount ();
		SetLeftDiamonds (amount);
	}

	public void HideMenu () {
		// menuBg gates all five destroys, because every clone comes from the same ShowMenu call.
		if (menuBg != null) {
			Destroy(menuBg);
			Destroy(btnSave);
			Destroy(btnFinish);
			Destroy(btnDiamondIcon);
			Destroy(btnDiamondText);

		} 
	}

	private void SetLeftDiamonds (int diamonds) {
		// Guard for a call made before ShowMenu has created the text clone.
		if (btnDiamondText != null) {
			tk2dTextMesh txtMesh = btnDiamondText.GetComponent<tk2dTextMesh>();
			txtMesh.text = diamonds.ToString ();
		}
	}

}
