// Stand-in for the Android navigation-bar plug-in (HideSoftkey): there is no navigation bar on the
// desktop; it prints the request.
using UnityEngine;

public static class HideSoftkey
{
	public static void DisableNavUI()
	{
		Debug.Log("[device] hide navigation bar");
	}
}
