using UnityEngine;

/// <summary>
/// HUD line with the current achivement step and what is left of it, or a completed message while a
/// finished tier waits for the end menu.
/// </summary>
public class AchivementText : MonoBehaviour {

	public bool achivementFinished;
	public Constants.Achivements currentAchivement = Constants.Achivements.ALL_DONE;
	public string finishedText = "Achivement completed!";

	private tk2dTextMesh textMesh;
	private AchivementsCtrl achivementsCtrl;

	private static AchivementText instance;
	public static AchivementText Instance {
		get {
			if (instance == null) {
				Debug.LogError("AchivementText instance does not exist");
			}
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		textMesh = GetComponent<tk2dTextMesh>();
		achivementsCtrl = AchivementsCtrl.Instance;
		currentAchivement = achivementsCtrl.currentAchivement;
		SetStandardText();
	}

	void Update () {
		if (achivementFinished) {
			textMesh.text = finishedText;
		} else {
			SetStandardText();
		}
	}

	public void SetStandardText () {
		// ALL_DONE has no step, so the text is empty then.
		textMesh.text = achivementsCtrl.GetAchivementText(currentAchivement, achivementsCtrl.currentSubAchivement, true);
	}
}
