// Stand-in for Google Analytics (GoogleAnalyticsV3): nothing is sent; it prints the screen logged.
using UnityEngine;

public class GoogleAnalyticsV3
{
	public static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

	public void LogScreen(string title)
	{
		Debug.Log("[analytics] screen " + title);
	}
}
