// Stand-in for NGUI (UIToggle): a check box that flips on "OnClick" (sent by the host); toggles
// sharing a non-zero group act as radio buttons. Every enabled toggle is in the static list.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public static BetterList<UIToggle> list = new BetterList<UIToggle>();

	/// <summary>
	/// Toggles with the same non-zero group switch each other off; in a group a click only
	/// switches on.
	/// </summary>
	public int group;

	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (!value || group == 0) return;
			for (int i = 0; i < list.size; i++)
			{
				if (list[i] != this && list[i].group == group) list[i].mValue = false;
			}
		}
	}

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}

	void OnClick()
	{
		if (group == 0) value = !value;
		else value = true;
	}
}
