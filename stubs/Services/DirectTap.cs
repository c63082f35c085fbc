// Stand-in for the DirectTap ad service: nothing is shown; it prints what was asked.
using UnityEngine;

public class DirectTap
{
	public static DirectTap Instance = new DirectTap();

	public void DismissIcon()
	{
		Debug.Log("[ads] DirectTap dismiss icon");
	}
}
