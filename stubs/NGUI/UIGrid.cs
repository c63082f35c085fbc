// Stand-in for NGUI (UIGrid): lays its active children out in one row or column each time it is
// enabled.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// The weapon shop hides the grid while it adds the cards and shows it again to have them laid
	// out together. The ranking table places its rows one cellHeight apart itself, as a vertical
	// grid does.
	void OnEnable()
	{
		int index = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(index * cellWidth, 0f, child.localPosition.z)
				: new Vector3(0f, -index * cellHeight, child.localPosition.z);
			index++;
		}
	}
}
