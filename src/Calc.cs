using UnityEngine;

public static class Calc
{
	/// <summary>
	/// Returns a random index into the array; Random.value can be 1, so the last index is capped.
	/// </summary>
	public static int GetRndPos(Object[] array)
	{
		int pos = (int)(Random.value * array.Length);
		if(pos >= array.Length) {
			pos = array.Length - 1;
		}
		return pos;
	}
}
