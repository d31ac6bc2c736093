/*
 * Static helpers keep game settings and progress in PlayerPrefs: the highscore, the sound toggle,
 * a player id, and one bool flag per achievement and sub-achievement pair. GetNextAchivement and
 * GetNextSubAchivement scan those flags in enum declaration order and return the first pair not
 * yet done. A separate key holds the most recently finished achievement until
 * ResetJustGotAchivement deletes it.
 */
using UnityEngine;
using System;

public static class Constants
{

	/// <summary>
	/// GetJustFinishedAchivement returns this when nothing is recorded.
	/// </summary>
	public const int NONE = -1;
	public const string HIGHSCORE = "HIGHSCORE";
	public const string SOUND_IS_ON = "SOUND_IS_ON";
	public const string PLAYER_ID = "PLAYER_ID";
	public const string ACHIVEMENT_JUST_FINISHED = "ACHIVEMENT_JUST_FINISHED";

	public const bool DEFAULT_SOUND_IS_ON = true;

	public const int TIME_LEFT_AFTER_HIT_MS = 1500;
	
	public const int DIAMONDS_FOR_ACHIVEMENT = 2;
	public const int DIAMONDS_FOR_NEW_HIGHSCORE = 1;

	public const int FPS = 60;

	public const int CLOUD_HIGHSCORE = 0;
	public const int CLOUD_DIAMONDS = 1;
	public const int CLOUD_ACHIVEMENTS = 2;
	
	public static long GetHighscore()
	{
		return PlayerPrefsX.GetLong(HIGHSCORE, 0);
	}
	
	/**<summary>Sets highscore if it is higher than the old one, returns wether it was the new highscore or not.</summary>*/
	public static bool SetHighscore(long highscore)
	{
		long oldHighscore = GetHighscore();
		
		// The comparison is strict, so a score equal to the stored one returns false and writes
		// nothing.
		if(highscore > oldHighscore) {
			PlayerPrefsX.SetLong(HIGHSCORE, highscore);
			return true;
		}
		
		return false;
	}

	public static bool IsSoundOn()
	{
		if(PlayerPrefs.HasKey(SOUND_IS_ON)) {
			return PlayerPrefsX.GetBool(SOUND_IS_ON);
		} else {
			// The default is written back so the key exists for later reads, including PlaySound,
			// which reads the flag without checking the key first.
			SetSoundEnabled(DEFAULT_SOUND_IS_ON);
			return DEFAULT_SOUND_IS_ON;
		}
	}

	public static void SetSoundEnabled(bool isOn)
	{
		PlayerPrefsX.SetBool(SOUND_IS_ON, isOn);
	}

	public static void PlaySound(AudioClip audioClip, float volume)
	{
		Camera cam = Camera.main;
		bool soundOn = PlayerPrefsX.GetBool(SOUND_IS_ON);
		float cameraDistance = -10f;
		
		if(cam != null && soundOn) {
			Vector3 playAt = cam.transform.position;
			// This replaces the camera's z with an absolute value rather than an offset: volume 1
			// gives z = -10 and volume 0.5 gives z = -5, whatever the camera's own z is.
			playAt.z = volume * cameraDistance;
			AudioSource.PlayClipAtPoint(audioClip, playAt);
		}
	}

	public static string GetPlayerId()
	{
		if(PlayerPrefs.HasKey(PLAYER_ID)) {
			return PlayerPrefs.GetString(PLAYER_ID);
		} else {
			// This is returned whenever no id has been stored.
			return "-2";
		}
	}

	public static void SetPlayerId(string playerId)
	{
		if(playerId == null) {
			return;
		}
		// Empty or whitespace-only ids are ignored, so the previously stored id is kept.
		if(playerId.Trim() == string.Empty) {
			return;
		}
		PlayerPrefs.SetString (PLAYER_ID, playerId);
	}
	
	/// <summary>
	/// Declaration order sets the scan order, so ACHIVEMENT_5 is checked first and stored as 0;
	/// ALL_DONE is a sentinel that the scans skip.
	/// </summary>
	public enum Achivements
	{
		ACHIVEMENT_5,
		ACHIVEMENT_4,
		ACHIVEMENT_3,
		ACHIVEMENT_2,
		ACHIVEMENT_1,
		ALL_DONE,
	}

	public enum SubAchivements
	{
		SUB_ACHIVEMENT_1,
		SUB_ACHIVEMENT_2,
		SUB_ACHIVEMENT_3,
		SUB_ACHIVEMENT_4,
		SUB_ACHIVEMENT_5,
		ALL_DONE,
	}

	public static bool IsAchivementDone(Achivements achivement, SubAchivements subAchivement)
	{
		// For example, ACHIVEMENT_3 with SUB_ACHIVEMENT_2 gives
		// "ACHIVEMENTACHIVEMENT_3_SUB_ACHIVEMENT_2"; a missing key counts as not done.
		string key = "ACHIVEMENT" + achivement.ToString() + "_" + subAchivement.ToString();
		if(PlayerPrefs.HasKey(key)) {
			return PlayerPrefsX.GetBool(key);
		} else {
			return false;
		}
	}

	public static void SetAchivementDone(Achivements achivement, SubAchivements subAchivement, bool isDone)
	{
		// This must build the same key as IsAchivementDone, or the stored flags will never be
		// found.
		string key = "ACHIVEMENT" + achivement.ToString() + "_" + subAchivement.ToString();
		PlayerPrefsX.SetBool(key, isDone);
	}

	public static SubAchivements GetNextSubAchivement(Achivements achivement)
	{
		SubAchivements[] subAchivements = (SubAchivements[]) Enum.GetValues(typeof(SubAchivements));
		foreach(SubAchivements subAchivement in subAchivements) {
			if(subAchivement == SubAchivements.ALL_DONE) {
				continue;
			}

			bool done = IsAchivementDone(achivement, subAchivement);
			if(!done) {
				return subAchivement;
			}
		}
		return SubAchivements.ALL_DONE;
	}

	public static Achivements GetNextAchivement()
	{
		Achivements[] achivements = (Achivements[]) Enum.GetValues(typeof(Achivements));
		foreach(Achivements achivement in achivements) {
			if(achivement == Achivements.ALL_DONE) {
				continue;
			}
			
			SubAchivements[] subAchivements = (SubAchivements[]) Enum.GetValues(typeof(SubAchivements));
			foreach(SubAchivements subAchivement in subAchivements) {
				if(subAchivement == SubAchivements.ALL_DONE) {
					continue;
				}

				bool done = IsAchivementDone(achivement, subAchivement);
				if(!done) {
					// Only the achievement is returned; callers need GetNextSubAchivement to learn
					// which step is still open.
					return achivement;
				}
			}
		}
		return Achivements.ALL_DONE;
	}

	public static void ResetJustGotAchivement()
	{
		PlayerPrefs.DeleteKey(ACHIVEMENT_JUST_FINISHED);
	}

	public static int GetJustFinishedAchivement()
	{
		if(PlayerPrefs.HasKey(ACHIVEMENT_JUST_FINISHED)) {
			int lastAchivement = PlayerPrefs.GetInt(ACHIVEMENT_JUST_FINISHED);
			return lastAchivement;
		} else {
			return NONE;
		}
	}

	public static void MarkAchivementAsJustCompleted(Achivements achivement)
	{
		PlayerPrefs.SetInt(ACHIVEMENT_JUST_FINISHED, (int)achivement);
	}

}
