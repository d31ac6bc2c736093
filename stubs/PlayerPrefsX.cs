// Stand-in for PlayerPrefsX, an outside helper that stores longs and bools through PlayerPrefs
// (a long as its decimal text, a bool as the int 1 or 0).
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX {

	public static long GetLong(string key, long defaultValue) {
		long value;
		if (PlayerPrefs.HasKey(key) && long.TryParse(PlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
			return value;
		}
		return defaultValue;
	}

	public static void SetLong(string key, long value) {
		PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>False when the key is absent.</summary>
	public static bool GetBool(string key) {
		return PlayerPrefs.GetInt(key, 0) == 1;
	}

	public static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
