/*
 * True when Unity reports the network reachable over carrier data or a local network.
 */
using UnityEngine;

public static class HardwareUtils
{
	public static bool HasInternerConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
