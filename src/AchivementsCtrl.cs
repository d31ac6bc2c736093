/*
 * Tracks progress toward a chain of five-step achievements by reading running totals from
 * MainController on every physics frame and turning them into progress made since the last
 * completed step. Start takes baselines through ResetData, then loads the current achievement and
 * its step flags from Constants. FixedUpdate subtracts the baselines and calls CheckAchivements,
 * which tests only the first unfinished step. A step that reaches its threshold goes through
 * isAchivementJustCompleted, which rebases all counters, reports an increment to the games
 * service, plays a sound and stores the step in Constants. Static helpers encode all 25 step
 * states as a string and map string positions and ids back to achievements and steps.
 */
using UnityEngine;
using System;


/// <summary>
/// Represents Achivement Controler.
/// </summary>
public class AchivementsCtrl : MonoBehaviour
{
	/// <summary>
	/// Scales every MainController distance before it is compared with a threshold. For example,
	/// distanceWalk growing by 0.3 after a reset gives walkDistance 3, which meets the walk step of
	/// ACHIVEMENT_5.
	/// </summary>
	private const int DISTANCE_RATIO = 10;

	/// <summary>
	/// Played by isAchivementJustCompleted on the AudioSource of this same GameObject, and only
	/// when Constants reports sound on.
	/// </summary>
	public AudioClip achivementCompleted;
	
	// Represents current achivement.
	public Constants.Achivements currentAchivement = Constants.Achivements.ALL_DONE;
	/// <summary>
	/// Both start at ALL_DONE, so CheckAchivements does nothing until Start has loaded the real
	/// values through GetNextAchivement.
	/// </summary>
	public Constants.SubAchivements currentSubAchivement = Constants.SubAchivements.ALL_DONE;
	
	private MainController mainCtrl;
	
	
	/// <summary>
	/// Awake sets it, so the last instance to run Awake wins. Any read before that logs an error
	/// and returns null.
	/// </summary>
	private static AchivementsCtrl instance;


	// PRIVATE FLAGS
	private bool isFinishedSubAchivementOne;
	/// <summary>
	/// One flag per step of currentAchivement. UpdateSubAchivements reloads them from Constants,
	/// and CheckAchivements sets each one as its step completes. CheckAchivements reaches its final
	/// completion check once all five are true.
	/// </summary>
	private bool isFinishedSubAchivementTwo;
	private bool isFinishedSubAchivementThree;
	private bool isFinishedSubAchivementFour;
	private bool isFinishedSubAchivementFive;

	// VALUES
	private double flyDistance;
	/// <summary>
	/// Progress values, each equal to the scaled MainController total minus the matching Init
	/// baseline. They are refreshed on every FixedUpdate that is not paused.
	/// </summary>
	private double flyHighDistance;
	private double walkDistance;
	private double walkDistanceAfterUsing;
	private double flyBackToFrontDistance;

	/// <summary>
	/// Baselines taken by ResetData when play starts and after every completed step, so each step
	/// counts only what happens after the previous one.
	/// </summary>
	private double flyDistanceInit;
	private double flyHighDistanceInit;
	private double walkDistanceInit;
	private double walkDistanceAfterUsingInit;
	private double flyBackToFrontDistanceInit;

	/// <summary>
	/// Points use the same baseline scheme. For example, pointsInit 250 and mainCtrl.points 700
	/// give points 450, which passes the 400 step of ACHIVEMENT_5.
	/// </summary>
	private Int64 points;
	private Int64 pointsInit;

	/// <summary>
	/// Event counters that nothing in this class increases. They are public, so they can be set
	/// from outside, and ResetData sets them to zero after every completed step.
	/// </summary>
	public int peopleHitWithPoo;
	public int boldEaglesHitWithPoo;
	public int pigeonsHitWithPoo;
	public int planesFrontHitWithPoo;
	public int planesTopHitWithPoo;
	public int tookEnergyPills;
	public int performedBackflips;
	public int destroyedPlanesAfterPill;


	/// <summary>
	/// Gets or sets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static AchivementsCtrl Instance {
		// This getter does not create an instance. A missing instance is only logged, and callers
		// still receive null.
		get {
			if (instance == null) {
				Debug.LogError("AchivementsCtrl instance does not exist");
			}
			return instance;
		}
	}

	/// <summary>
	/// This method is called on initialization phase.
	/// </summary>
	void Awake ()
	{
		// Runs before any Start, so other components can already reach Instance from their own
		// Start.
		instance = this;
	}

	// Use this for initialization
	/// <summary>
	/// Method that is called after Awake method.
	/// </summary>
	void Start ()
	{
		// mainCtrl has to be assigned before ResetData, because ResetData reads its distances and
		// points to build the baselines.
		mainCtrl = MainController.Instance;
		ResetData();
		GetNextAchivement();
	}

	/// <summary>
	/// Sets the progress values and event counters to zero and copies the current MainController
	/// totals into the Init fields. After this call, every requirement has to be met again from
	/// this point onward.
	/// </summary>
	private void ResetData()
	{
		flyDistance = 0;
		flyHighDistance = 0;
		walkDistance = 0;
		walkDistanceAfterUsing = 0;
		flyBackToFrontDistance = 0;
		points = 0;
		
		peopleHitWithPoo = 0;
		boldEaglesHitWithPoo = 0;
		pigeonsHitWithPoo = 0;
		planesFrontHitWithPoo = 0;
		planesTopHitWithPoo = 0;
		tookEnergyPills = 0;
		performedBackflips = 0;
		destroyedPlanesAfterPill = 0;

		// The baselines use the same DISTANCE_RATIO scaling as FixedUpdate, so the subtraction
		// there compares like with like.
		flyDistanceInit = mainCtrl.distanceFly * DISTANCE_RATIO;
		flyHighDistanceInit = mainCtrl.distanceFlyTop * DISTANCE_RATIO;
		walkDistanceInit = mainCtrl.distanceWalk * DISTANCE_RATIO;
		walkDistanceAfterUsingInit = mainCtrl.distanceWalkHigh * DISTANCE_RATIO;
		flyBackToFrontDistanceInit = mainCtrl.distanceFlyFrontToBack * DISTANCE_RATIO;
		pointsInit = mainCtrl.points;
	}

	void FixedUpdate ()
	{
		// While Constants reports a just-finished achievement (a value of 0 or more), this frame
		// only raises the text flag and skips both the progress refresh and the checks.
		int achivementJustCompleted = Constants.GetJustFinishedAchivement();
		if (achivementJustCompleted >= 0)
		{
            AchivementText.Instance.achivementFinished = true;
			return;
		}
		else
		{
			// Clearing the flag on every other frame lets AchivementText drop its finished state
			// as soon as Constants stops reporting one.
			AchivementText.Instance.achivementFinished = false;
		}

		// GET CURRENT VALUES.
		flyDistance = mainCtrl.distanceFly * DISTANCE_RATIO;
		flyHighDistance = mainCtrl.distanceFlyTop * DISTANCE_RATIO;
		walkDistance = mainCtrl.distanceWalk * DISTANCE_RATIO;
		walkDistanceAfterUsing = mainCtrl.distanceWalkHigh * DISTANCE_RATIO;
		flyBackToFrontDistance = mainCtrl.distanceFlyFrontToBack * DISTANCE_RATIO;
		points = mainCtrl.points;

		// SUBTRACT VALUES 
		flyDistance -= flyDistanceInit;
		flyHighDistance -= flyHighDistanceInit;
		walkDistance -= walkDistanceInit;
		walkDistanceAfterUsing -= walkDistanceAfterUsingInit;
		flyBackToFrontDistance -= flyBackToFrontDistanceInit;
		points -= pointsInit;

		// The check runs only after all six values have been rebased, so it always sees progress
		// for this frame.
		CheckAchivements ();
	}

	/// <summary>
	/// Checks the achivements.
	/// </summary>
	public void CheckAchivements ()
	{
		// Nothing is tracked once every achievement is done, or before Start has loaded one.
		if (currentAchivement == Constants.Achivements.ALL_DONE)
		{
			return;
		}

		// Every case checks its steps strictly in order from 1 to 5 and returns after testing the
		// first unfinished one, so at most one step completes per call. Because each completion
		// runs ResetData, events from before a step was reached do not count toward it. For
		// example, on ACHIVEMENT_4, backflips made before three eagles are hit are set back to
		// zero when step 1 completes. The thresholds here must match the targets in
		// GetAchivementText.
		switch (currentAchivement)
		{
			case Constants.Achivements.ACHIVEMENT_5:
				if (!isFinishedSubAchivementOne)
				{
					// The return value of isAchivementJustCompleted is ignored. The local flag is
					// set either way, so this step is never tested again for this achievement.
					if (peopleHitWithPoo > 0)
					{
						// Set this achivement not finished earlier for next time.
						isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_1);
						isFinishedSubAchivementOne = true;
					}
					return;
				}

				if (!isFinishedSubAchivementTwo)
				{
					if (walkDistance >= 3)
					{
						// Set this achivement not finished earlier for next time.
						isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_2);
						isFinishedSubAchivementTwo = true;
					}
					return;
				}

				if (!isFinishedSubAchivementThree)
				{
					if (flyHighDistance >= 20)
					{
						// Set this achivement not finished earlier for next time.
						isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_3);
						isFinishedSubAchivementThree = true;
					}
					return;
				}

				if (!isFinishedSubAchivementFour)
				{
					if (tookEnergyPills > 0)
					{
						// Set this achivement not finished earlier for next time.
						isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_4);
						isFinishedSubAchivementFour = true;
					}
					return;
				}

				if (!isFinishedSubAchivementFive)
				{
					if (points >= 400)
					{
						// Set this achivement not finished earlier for next time.
						isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_5);
						isFinishedSubAchivementFive = true;
					}
					return;
				}
			break;

			case Constants.Achivements.ACHIVEMENT_4:
			if (!isFinishedSubAchivementOne)
			{
				if (boldEaglesHitWithPoo >= 3)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_1);
					isFinishedSubAchivementOne = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementTwo)
			{
				if (performedBackflips > 0)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_2);
					isFinishedSubAchivementTwo = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementThree)
			{
				if (destroyedPlanesAfterPill > 0)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_3);
					isFinishedSubAchivementThree = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFour)
			{
				if (flyBackToFrontDistance >= 10)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_4);
					isFinishedSubAchivementFour = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFive)
			{
				if (points >= 1000)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_5);
					isFinishedSubAchivementFive = true;
				}
				return;
			}
			break;

			case Constants.Achivements.ACHIVEMENT_3:
			if (!isFinishedSubAchivementOne)
			{
				if (planesFrontHitWithPoo > 0)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_1);
					isFinishedSubAchivementOne = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementTwo)
			{
				if (performedBackflips >= 3)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_2);
					isFinishedSubAchivementTwo = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementThree)
			{
				if (pigeonsHitWithPoo >= 5)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_3);
					isFinishedSubAchivementThree = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFour)
			{
				if (tookEnergyPills >= 3)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_4);
					isFinishedSubAchivementFour = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFive)
			{
				if (points >= 3000)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_5);
					isFinishedSubAchivementFive = true;
				}
				return;
			}
			break;
			
			case Constants.Achivements.ACHIVEMENT_2:
			if (!isFinishedSubAchivementOne)
			{
				// Crashed planes are counted as windshield hits plus planes destroyed after a
				// pill. GetAchivementText adds up the same two counters for its remaining count.
				if (planesFrontHitWithPoo + destroyedPlanesAfterPill >= 5)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_1);
					isFinishedSubAchivementOne = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementTwo)
			{
				if (peopleHitWithPoo >= 20)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_2);
					isFinishedSubAchivementTwo = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementThree)
			{
				if (walkDistanceAfterUsing >= 30)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_3);
					isFinishedSubAchivementThree = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFour)
			{
				if (flyHighDistance >= 200)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_4);
					isFinishedSubAchivementFour = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFive)
			{
				if (points >= 4000)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_5);
					isFinishedSubAchivementFive = true;
				}
				return;
			}
			break;
			
			case Constants.Achivements.ACHIVEMENT_1:
			if (!isFinishedSubAchivementOne)
			{
				if (planesFrontHitWithPoo + destroyedPlanesAfterPill >= 30)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_1);
					isFinishedSubAchivementOne = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementTwo)
			{
				if (peopleHitWithPoo >= 30)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_2);
					isFinishedSubAchivementTwo = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementThree)
			{
				// Birds are counted as pigeons plus bold eagles. For example, 18 pigeons and 12
				// eagles make 30, which completes this step.
				if (pigeonsHitWithPoo + boldEaglesHitWithPoo >= 30 )
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_3);
					isFinishedSubAchivementThree = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFour)
			{
				if (flyBackToFrontDistance >= 100)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_4);
					isFinishedSubAchivementFour = true;
				}
				return;
			}
			
			if (!isFinishedSubAchivementFive)
			{
				if (points >= 8000)
				{
					// Set this achivement not finished earlier for next time.
					isAchivementJustCompleted(true, Constants.SubAchivements.SUB_ACHIVEMENT_5);
					isFinishedSubAchivementFive = true;
				}
				return;
			}
			break;
		}
		// Reached after a case's break once all five steps are done. The achievement is then
		// marked as just completed in Constants, and this controller switches to ALL_DONE and
		// resets the text. Within this class, only Start calls GetNextAchivement to load another
		// achievement.
		if (
			isFinishedSubAchivementOne
		    && isFinishedSubAchivementTwo
		    && isFinishedSubAchivementThree
		    && isFinishedSubAchivementFour
		    && isFinishedSubAchivementFive)
		{
			Constants.MarkAchivementAsJustCompleted(currentAchivement);
			currentAchivement = Constants.Achivements.ALL_DONE;
			currentSubAchivement = Constants.SubAchivements.ALL_DONE;
			
			AchivementText.Instance.currentAchivement = Constants.Achivements.ALL_DONE;
			
			AchivementText.Instance.SetStandardText();
		}
	}

	public bool isAchivementJustCompleted(bool isCompleted, Constants.SubAchivements subAchivement)
	{
		// A step already stored as done in Constants is not reported, recorded or played again,
		// and the method returns false.
		bool isAchivementFinished = Constants.IsAchivementDone(currentAchivement, subAchivement);
		if (!isAchivementFinished && isCompleted)
		{
			// The rebase happens first, so the next step measures only progress made after this
			// completion.
			ResetData();
            bool isSoundOn = Constants.IsSoundOn();
            // Sends one increment for the whole achievement, under the id from GetAchivementId,
            // whether or not sound is on.
            NerdGPG.Instance().incrementAchievement(GetAchivementId(currentAchivement), 1, OnGPGAchivementSubmited);
			if (isSoundOn)
			{
				// Requires an AudioSource component on the same GameObject as this controller.
				AudioSource audio = GetComponent<AudioSource> ();
				audio.clip =  achivementCompleted;
				audio.Play();
			}
			// The step is stored before GetNextSubAchivement and UpdateSubAchivements read
			// Constants, so both of them see it as done.
			Constants.SetAchivementDone(currentAchivement, subAchivement, true);
			currentSubAchivement = Constants.GetNextSubAchivement(currentAchivement);
			UpdateSubAchivements();
			
			return true;
		}
		return false;
	}

    public void OnGPGAchivementSubmited(bool success) {
    }

	/// <summary>
	/// Updates the sub achivements.
	/// </summary>
	public void UpdateSubAchivements()
	{
		// Copies the stored done state of all five steps of currentAchivement into the local flags
		// that CheckAchivements tests.
		isFinishedSubAchivementOne = Constants.IsAchivementDone (currentAchivement, Constants.SubAchivements.SUB_ACHIVEMENT_1);
		isFinishedSubAchivementTwo = Constants.IsAchivementDone (currentAchivement, Constants.SubAchivements.SUB_ACHIVEMENT_2);
		isFinishedSubAchivementThree = Constants.IsAchivementDone (currentAchivement, Constants.SubAchivements.SUB_ACHIVEMENT_3);
		isFinishedSubAchivementFour = Constants.IsAchivementDone (currentAchivement, Constants.SubAchivements.SUB_ACHIVEMENT_4);
		isFinishedSubAchivementFive = Constants.IsAchivementDone (currentAchivement, Constants.SubAchivements.SUB_ACHIVEMENT_5);
	}

	/// <summary>
	/// Gets the next achivement.
	/// </summary>
	public void GetNextAchivement()
	{
		// Both values come from Constants. The step flags are refreshed afterward so they describe
		// the newly selected achievement.
		currentAchivement = Constants.GetNextAchivement ();
		currentSubAchivement = Constants.GetNextSubAchivement(currentAchivement);

		UpdateSubAchivements ();
	}

	/// <summary>
	/// Gets the achivements coded text.
	/// </summary>
	/// <returns>The achivements coded text.</returns>
	public static string GetAchivementsCodedText()
	{
		// Builds a 25-character string of '1' (done) and '0' (not done), starting with the five
		// steps of ACHIVEMENT_5 and ending with ACHIVEMENT_1. For example, if only the first step
		// of ACHIVEMENT_5 is done, the result is "1" followed by 24 zeros. Position n matches
		// GetAchivementByNumber(n) and GetSubAchivementByNumber(n).
		string codedText = string.Empty;

		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_5, Constants.SubAchivements.SUB_ACHIVEMENT_1) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_5, Constants.SubAchivements.SUB_ACHIVEMENT_2) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_5, Constants.SubAchivements.SUB_ACHIVEMENT_3) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_5, Constants.SubAchivements.SUB_ACHIVEMENT_4) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_5, Constants.SubAchivements.SUB_ACHIVEMENT_5) ? "1" : "0";

		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_4, Constants.SubAchivements.SUB_ACHIVEMENT_1) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_4, Constants.SubAchivements.SUB_ACHIVEMENT_2) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_4, Constants.SubAchivements.SUB_ACHIVEMENT_3) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_4, Constants.SubAchivements.SUB_ACHIVEMENT_4) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_4, Constants.SubAchivements.SUB_ACHIVEMENT_5) ? "1" : "0";

		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_3, Constants.SubAchivements.SUB_ACHIVEMENT_1) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_3, Constants.SubAchivements.SUB_ACHIVEMENT_2) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_3, Constants.SubAchivements.SUB_ACHIVEMENT_3) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_3, Constants.SubAchivements.SUB_ACHIVEMENT_4) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_3, Constants.SubAchivements.SUB_ACHIVEMENT_5) ? "1" : "0";
		
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_2, Constants.SubAchivements.SUB_ACHIVEMENT_1) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_2, Constants.SubAchivements.SUB_ACHIVEMENT_2) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_2, Constants.SubAchivements.SUB_ACHIVEMENT_3) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_2, Constants.SubAchivements.SUB_ACHIVEMENT_4) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_2, Constants.SubAchivements.SUB_ACHIVEMENT_5) ? "1" : "0";
		
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_1, Constants.SubAchivements.SUB_ACHIVEMENT_1) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_1, Constants.SubAchivements.SUB_ACHIVEMENT_2) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_1, Constants.SubAchivements.SUB_ACHIVEMENT_3) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_1, Constants.SubAchivements.SUB_ACHIVEMENT_4) ? "1" : "0";
		codedText += Constants.IsAchivementDone(Constants.Achivements.ACHIVEMENT_1, Constants.SubAchivements.SUB_ACHIVEMENT_5) ? "1" : "0";

		return codedText;
	}


	/// <summary>
	/// Gets the achivement text.
	/// </summary>
	/// <returns>The achivement text.</returns>
	/// <param name="achivement">Achivement.</param>
	/// <param name="subachivement">Subachivement.</param>
	public string GetAchivementText(Constants.Achivements achivement, Constants.SubAchivements subachivement, bool isNext)
	{
		// Returns the label for one step, using the same thresholds as CheckAchivements. With
		// isNext false, the label shows the full target. With isNext true, it shows what is left,
		// measured against the current progress values. A combination that matches no case returns
		// string.Empty.
		double result;
		
		switch (achivement)
		{
		case Constants.Achivements.ACHIVEMENT_5:
			switch (subachivement)
			{
			case Constants.SubAchivements.SUB_ACHIVEMENT_1:
				return "Hit person with a poo";
			case Constants.SubAchivements.SUB_ACHIVEMENT_2:
				// For example, target 3 with walkDistance 1.234 gives "Walk for 1.77m" when isNext
				// is true, and "Walk for 3m" otherwise.
				result = GetLeftValue(3, walkDistance, isNext);
				Debug.Log("Walk for " + result + "m/" + walkDistance);
				return "Walk for " + result + "m";
			case Constants.SubAchivements.SUB_ACHIVEMENT_3:
				result = GetLeftValue(20, flyHighDistance, isNext);
				return "Fly as high as possible for " + result + "m";
			case Constants.SubAchivements.SUB_ACHIVEMENT_4:
				return "Take energy pill";
			case Constants.SubAchivements.SUB_ACHIVEMENT_5:
				result = GetLeftValue(400, points, isNext);
				return "Get at least " + result + " points";
			}
			break;
			
		case Constants.Achivements.ACHIVEMENT_4:
			switch (subachivement)
			{
			case Constants.SubAchivements.SUB_ACHIVEMENT_1:
				result = GetLeftValue(3, boldEaglesHitWithPoo, isNext);
				return "Hit " + result + " bold eagles with a poo";
			case Constants.SubAchivements.SUB_ACHIVEMENT_2:
				return "Perform backflip";
			case Constants.SubAchivements.SUB_ACHIVEMENT_3:
				return "Hit plane after using energy pill";
			case Constants.SubAchivements.SUB_ACHIVEMENT_4:
				result = GetLeftValue(10, flyBackToFrontDistance, isNext);
				return "Fly for " + result + "m backside to the front";
			case Constants.SubAchivements.SUB_ACHIVEMENT_5:
				result = GetLeftValue(1000, points, isNext);
				return "Get at least " + result + " points";
			}
			break;
			
		case Constants.Achivements.ACHIVEMENT_3:
			switch (subachivement)
			{
			case Constants.SubAchivements.SUB_ACHIVEMENT_1:
				return "Hit plane windshield with a poo";
			case Constants.SubAchivements.SUB_ACHIVEMENT_2:
				return "Perform triple backflip";
			case Constants.SubAchivements.SUB_ACHIVEMENT_3:
				result = GetLeftValue(5, pigeonsHitWithPoo, isNext);
				return "Hit " + result + " pigeons with a poo";
			case Constants.SubAchivements.SUB_ACHIVEMENT_4:
				result = GetLeftValue(3, tookEnergyPills, isNext);
				return "Take " + result + " energy pills";
			case Constants.SubAchivements.SUB_ACHIVEMENT_5:
				result = GetLeftValue(3000, points, isNext);
				return "Get at least " + result + " points";
			}
			break;
			
		case Constants.Achivements.ACHIVEMENT_2:
			switch (subachivement)
			{
			case Constants.SubAchivements.SUB_ACHIVEMENT_1:
				// Uses the same combined plane count as the ACHIVEMENT_2 check, so the label
				// agrees with the point at which that step completes.
				result = GetLeftValue(5, planesFrontHitWithPoo + destroyedPlanesAfterPill, isNext);
				return "Crash " + result + " planes";
			case Constants.SubAchivements.SUB_ACHIVEMENT_2:
				result = GetLeftValue(20, peopleHitWithPoo, isNext);
				return "Hit " + result + " people with a poo";
			case Constants.SubAchivements.SUB_ACHIVEMENT_3:
				result = GetLeftValue(30, walkDistanceAfterUsing, isNext);
				return "Run " + result + "m after using energy pill";
			case Constants.SubAchivements.SUB_ACHIVEMENT_4:
				result = GetLeftValue(200, flyHighDistance, isNext);
				return "Fly as high as possible for " + result + "m";
			case Constants.SubAchivements.SUB_ACHIVEMENT_5:
				result = GetLeftValue(4000, points, isNext);
				return "Get at least " + result + " points";
			}
			break;
			
		case Constants.Achivements.ACHIVEMENT_1:
			switch (subachivement)
			{
			case Constants.SubAchivements.SUB_ACHIVEMENT_1:
				result = GetLeftValue(30, planesFrontHitWithPoo + destroyedPlanesAfterPill, isNext);
				return "Crash " + result + " planes";
			case Constants.SubAchivements.SUB_ACHIVEMENT_2:
				result = GetLeftValue(30, peopleHitWithPoo, isNext);
				return "Hit " + result + " people with a poo";
			case Constants.SubAchivements.SUB_ACHIVEMENT_3:
				// The remaining bird count subtracts the combined pigeon and eagle hits, in line
				// with the ACHIVEMENT_1 check.
				result = GetLeftValue(30, pigeonsHitWithPoo + boldEaglesHitWithPoo, isNext);
				return "Hit " + result + " birds with a poo";
			case Constants.SubAchivements.SUB_ACHIVEMENT_4:
				result = GetLeftValue(100, flyBackToFrontDistance, isNext);
				return "Fly for " + result + "m backside to the front";
			case Constants.SubAchivements.SUB_ACHIVEMENT_5:
				result = GetLeftValue(8000, points, isNext);
				return "Get at least " + result + " points";
			}
			break;
		}
		
		return string.Empty;
	}

	public double GetLeftValue(double target, double current, bool isNext)
	{
		// With isNext false, the current value is ignored and the raw target is returned without
		// rounding.
		if (!isNext)
		{
			return target;
		}

		// The remainder is clamped at zero so a step that has already been passed never shows a
		// negative amount.
		double result = target - current;
		if (result < 0)
		{
			result = 0;
		}
		int zeros = 100;
		// Rounds to two decimal places. For example, 1.766 * 100 = 176.6, which rounds to 177,
		// giving 1.77. Math.Round(double) rounds exact halves to the even neighbour.
		result = System.Math.Round(result * zeros) / zeros;
		
		return result;
	}

	public static Constants.Achivements GetAchivement(string id)
	{
		// Checks every enum value in declaration order, ALL_DONE included, and returns the first
		// whose GetAchivementId string equals id. An id that matches nothing gives ALL_DONE.
		Constants.Achivements[] achivements = (Constants.Achivements[]) Enum.GetValues(typeof(Constants.Achivements));
		foreach (Constants.Achivements achivement in achivements)
		{
			string achivementId = GetAchivementId(achivement);
			if (string.Equals(achivementId, id))
			{
				return achivement;
			}
		}
		return Constants.Achivements.ALL_DONE;
	}

	public static string GetAchivementId(Constants.Achivements achivement)
	{
		// Each of the five achievements maps to a fixed id string, and any other value returns
		// string.Empty. GetAchivement depends on this mapping to reverse the lookup, so the ids
		// must stay distinct.
		switch (achivement)
		{
			case Constants.Achivements.ACHIVEMENT_5:
				return "YOUR_ACHIEVEMENT_ID_5";
				
			case Constants.Achivements.ACHIVEMENT_4:
				return "YOUR_ACHIEVEMENT_ID_4";
				
			case Constants.Achivements.ACHIVEMENT_3:
				return "YOUR_ACHIEVEMENT_ID_3";
				
			case Constants.Achivements.ACHIVEMENT_2:
				return "YOUR_ACHIEVEMENT_ID_2";
				
			case Constants.Achivements.ACHIVEMENT_1:
				return "YOUR_ACHIEVEMENT_ID_1";
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the achivement by number.
	/// </summary>
	/// <returns>The achivement by number.</returns>
	public static Constants.Achivements GetAchivementByNumber (int number)
	{
		// Maps a position in the coded text to its achievement in bands of five. For example, 0–4
		// gives ACHIVEMENT_5 and 12 gives ACHIVEMENT_3. Negative numbers also fall into the first
		// band, and anything above 24 gives ALL_DONE.
		if (number <= 4)
		{
			return Constants.Achivements.ACHIVEMENT_5;
		}
		else if (number <= 9)
		{
			return Constants.Achivements.ACHIVEMENT_4;
		}
		else if (number <= 14)
		{
			return Constants.Achivements.ACHIVEMENT_3;
		}
		else if (number <= 19)
		{
			return Constants.Achivements.ACHIVEMENT_2;
		}
		else if (number <= 24)
		{
			return Constants.Achivements.ACHIVEMENT_1;
		}
		
		return Constants.Achivements.ALL_DONE;
	}

	/// <summary>
	/// Gets the sub achivement number.
	/// </summary>
	/// <returns>The sub achivement number.</returns>
	/// <param name="number">Number.</param>
	public static Constants.SubAchivements GetSubAchivementByNumber (int number)
	{

		// Walks positions 0 to 24 while cycling through the steps 1 to 5, so the result is step
		// (number mod 5) + 1. For example, 12 gives SUB_ACHIVEMENT_3, and together with
		// GetAchivementByNumber it points to ACHIVEMENT_3, step 3.
		int index = 0;
		Constants.SubAchivements previous = Constants.SubAchivements.SUB_ACHIVEMENT_1;

		for (; index < 25; index++)
		{
			if (index == number)
			{
				return previous;
			}

			// After step 5 the cycle goes back to step 1, which starts the next band of five
			// positions.
			if (previous == Constants.SubAchivements.SUB_ACHIVEMENT_5)
			{
				previous = Constants.SubAchivements.SUB_ACHIVEMENT_1;
			}
			else if (previous == Constants.SubAchivements.SUB_ACHIVEMENT_1)
			{
				previous = Constants.SubAchivements.SUB_ACHIVEMENT_2;
			}
			else if (previous == Constants.SubAchivements.SUB_ACHIVEMENT_2)
			{
				previous = Constants.SubAchivements.SUB_ACHIVEMENT_3;
			}
			else if (previous == Constants.SubAchivements.SUB_ACHIVEMENT_3)
			{
				previous = Constants.SubAchivements.SUB_ACHIVEMENT_4;
			}
			else if (previous == Constants.SubAchivements.SUB_ACHIVEMENT_4)
			{
				previous = Constants.SubAchivements.SUB_ACHIVEMENT_5;
			}
		}

		// Reached for negative numbers and for numbers of 25 or more, because the loop never meets
		// them.
		return Constants.SubAchivements.ALL_DONE;
	} 
}
