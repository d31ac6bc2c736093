/*
 * Builds and removes the new-achievement popup. ShowMenu creates the background, badge, two
 * diamond icons, text, OK button and header at x = -5000. It sets the badge sprite for the
 * achievement, plays a fanfare if sound is on, and switches ActivitiesStack to the achievement
 * menu state. Then it syncs achievements to the cloud and resets the just-got-achievement flag.
 * HideMenu destroys the objects it created.
 */
using UnityEngine;

public class NewAchivementMenu : MonoBehaviour {

	public GameObject menuBgObject;
	public GameObject achivementObject;
	public GameObject textGetTwoDiamondsObject;
	public GameObject diamondIconObject;
	public GameObject btnOkObject;
	public GameObject headerTextObject;
	public AudioClip fanfareSnd;
	
	private GameObject menuBg;
	private GameObject achivement;
	private GameObject textGetTwoDiamonds;
	private GameObject diamondIconOne;
	private GameObject diamondIconTwo;
	private GameObject btnOk;
	private GameObject headerText;

	public void ShowMenu(Constants.Achivements achivementGet){
		Vector3 position = new Vector3 ();
		position.x = -5000f;

		menuBg = (GameObject)Instantiate(menuBgObject, position, transform.rotation);
		achivement = (GameObject)Instantiate(achivementObject, position, transform.rotation);

		tk2dSprite sprite = achivement.GetComponent<tk2dSprite> ();

		// An achievement value with no case here keeps the prefab's default sprite.
		switch (achivementGet) {
		case Constants.Achivements.ACHIVEMENT_1:
			sprite.SetSprite("achivement_1");
			break;
		case Constants.Achivements.ACHIVEMENT_2:
			sprite.SetSprite("achivement_2");
			break;
		case Constants.Achivements.ACHIVEMENT_3:
			sprite.SetSprite("achivement_3");
			break;
		case Constants.Achivements.ACHIVEMENT_4:
			sprite.SetSprite("achivement_4");
			break;
		case Constants.Achivements.ACHIVEMENT_5:
			sprite.SetSprite("achivement_5");
			break;
		}

		// Both icons come from the same prefab and differ only in margin: X -160 and -15 at Y -240
		// puts them side by side, 145 units apart.
		diamondIconOne = (GameObject)Instantiate(diamondIconObject, position, transform.rotation);
		RelativeToCamera comp = diamondIconOne.GetComponent<RelativeToCamera> ();
		comp.marginX = -160f;
		comp.marginY = -240f;

		diamondIconTwo = (GameObject)Instantiate(diamondIconObject, position, transform.rotation);
		RelativeToCamera comp2 = diamondIconTwo.GetComponent<RelativeToCamera> ();
		comp2.marginX = -15f;
		comp2.marginY = -240f;

		textGetTwoDiamonds = (GameObject)Instantiate(textGetTwoDiamondsObject, position, transform.rotation);
		btnOk = (GameObject)Instantiate(btnOkObject, position, transform.rotation);
		headerText = (GameObject)Instantiate(headerTextObject, position, transform.rotation);

		//sound
		bool isSoundOn = Constants.IsSoundOn();
		if (isSoundOn) {
			// This object needs its own AudioSource; the fanfare replaces any clip it had.
			AudioSource source = GetComponent<AudioSource> ();
			source.clip = fanfareSnd;
			source.Play ();
		}

		ActivitiesStack activitiesStack = ActivitiesStack.Instance;
		activitiesStack.SetState (ActivitiesStack.ActivityState.ACHIVEMENT_MENU);	

		DiamondsCtrl diamondsCtrl = DiamondsCtrl.Instance;
		diamondsCtrl.SyncAchivementsWithCloud ();

		Constants.ResetJustGotAchivement ();
	}

	public void HideMenu(){
		// Only menuBg is checked. Destroyed Unity objects compare equal to null, so a second
		// HideMenu, or one before ShowMenu, does nothing.
		if (menuBg != null) {
			Destroy (menuBg);
			Destroy (achivement);
			Destroy (textGetTwoDiamonds);
			Destroy (diamondIconOne);
			Destroy (diamondIconTwo);
			Destroy (btnOk);	
			Destroy (headerText);	
		}
	}

}
