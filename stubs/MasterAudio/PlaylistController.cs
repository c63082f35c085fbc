// Stand-in for Master Audio (PlaylistController, a music player). There is no sound device, so it
// prints what it starts and stops, named after its object, at the playlist master volume.
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class PlaylistController : MonoBehaviour
{
	/// <summary>
	/// Every controller in the loaded scenes, in the order they woke up.
	/// </summary>
	public static List<PlaylistController> Instances = new List<PlaylistController>();

	void Awake()
	{
		Instances.Add(this);
	}

	void OnDestroy()
	{
		Instances.Remove(this);
	}

	public void StopPlaylist(bool onlyFadingClip = false)
	{
		Debug.Log("[audio] playlist " + name + " stop");
	}

	public void RestartPlaylist()
	{
		Debug.Log(string.Format(CultureInfo.InvariantCulture, "[audio] playlist {0} restart vol {1:0.00}", name, MasterAudio.PlaylistMasterVolume));
	}

	public void TriggerPlaylistClip(string clipName)
	{
		Debug.Log(string.Format(CultureInfo.InvariantCulture, "[audio] playlist {0} play {1} vol {2:0.00}", name, clipName, MasterAudio.PlaylistMasterVolume));
	}
}
