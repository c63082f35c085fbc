// Stand-in for Master Audio (GroupBus, a mixing bus): keeps its volume.
using System.Globalization;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class GroupBus
	{
		public string busName;
		float mVolume = 1f;

		public GroupBus(string name)
		{
			busName = name;
		}

		public float volume
		{
			get { return mVolume; }
			set
			{
				mVolume = value;
				Debug.Log(string.Format(CultureInfo.InvariantCulture, "[audio] bus {0} vol {1:0.00}", busName, value));
			}
		}
	}
}
