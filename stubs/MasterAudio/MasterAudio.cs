// Stand-in for Master Audio (the MasterAudio sound manager). There is no sound device, so it
// prints what it is asked to play or stop, with the volume it would play at, and keeps the bus
// volumes, the playlist master volume and each group's time-based retrigger limit. The scripts
// reach it both with and without "using DarkTonic.MasterAudio;", so the class stays in the global
// namespace and only its bus type lives in that namespace.
using System.Globalization;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public static class MasterAudio
{
	static Dictionary<string, GroupBus> sBuses = new Dictionary<string, GroupBus>();
	static Dictionary<string, string> sGroupBuses = new Dictionary<string, string>();
	static Dictionary<string, float> sMinimumTimeBetween = new Dictionary<string, float>();
	static Dictionary<string, float> sLastPlayed = new Dictionary<string, float>();
	static float sPlaylistMasterVolume = 1f;

	/// <summary>
	/// Volume of every playlist (the music).
	/// </summary>
	public static float PlaylistMasterVolume
	{
		get { return sPlaylistMasterVolume; }
		set
		{
			sPlaylistMasterVolume = value;
			Debug.Log(string.Format(CultureInfo.InvariantCulture, "[audio] playlist master vol {0:0.00}", value));
		}
	}

	/// <summary>
	/// The bus of that name, made on first use at full volume.
	/// </summary>
	public static GroupBus GrabBusByName(string busName)
	{
		GroupBus bus;
		if (!sBuses.TryGetValue(busName, out bus))
		{
			bus = new GroupBus(busName);
			sBuses[busName] = bus;
		}
		return bus;
	}

	/// <summary>
	/// Puts a sound group on a bus, as the scene's audio set-up does (for the host); the bus volume
	/// is then the volume the sound plays at.
	/// </summary>
	public static void RouteGroupToBus(string sType, string busName)
	{
		sGroupBuses[sType] = busName;
	}

	/// <summary>
	/// A group's time-based retrigger limit, as the scene's audio set-up gives it (for the host): the
	/// group does not play again until that many seconds of game time after it last started.
	/// </summary>
	public static void LimitGroupRetrigger(string sType, float minimumTimeBetween)
	{
		sMinimumTimeBetween[sType] = minimumTimeBetween;
	}

	public static void PlaySound(string sType)
	{
		float minimum, last;
		// A start later than the time now was in an earlier game (the host's time began again).
		if (sMinimumTimeBetween.TryGetValue(sType, out minimum) && sLastPlayed.TryGetValue(sType, out last)
			&& Time.time >= last && Time.time - last < minimum)
		{
			return;
		}
		sLastPlayed[sType] = Time.time;
		string busName;
		float volume = 1f;
		string busText = "";
		if (sGroupBuses.TryGetValue(sType, out busName))
		{
			volume = GrabBusByName(busName).volume;
			busText = " bus " + busName;
		}
		Debug.Log(string.Format(CultureInfo.InvariantCulture, "[audio] play {0} vol {1:0.00}{2}", sType, volume, busText));
	}

	public static void StopBus(string busName)
	{
		Debug.Log("[audio] stop bus " + busName);
	}

	public static void StopAllSoundsOfTransform(Transform sourceTrans)
	{
		Debug.Log("[audio] stop sounds of " + sourceTrans.name);
	}
}
