using UnityEngine;

public class RankingPlayerEntity : MonoBehaviour
{
	private UITexture avatar;

	public GameObject content;

	public UILabel lbLoadMore;

	public UITexture Avatar
	{
		get
		{
			return this.avatar;
		}
		set
		{
			this.avatar = value;
		}
	}

	public void IsLoadMore()
	{
		this.content.SetActive(false);
		this.lbLoadMore.gameObject.SetActive(true);
	}

	/// <summary>
	/// Ranks 1 to 3 use the "rnk_N" sprite instead of the numeric label.
	/// </summary>
	public void InitData(int idNumber, PlayerWithScore data)
	{
		UILabel component = base.transform.FindChildByName("LblNumber").GetComponent<UILabel>();
		UISprite component2 = base.transform.FindChildByName("Number").GetComponent<UISprite>();
		UILabel component3 = base.transform.FindChildByName("lbName").GetComponent<UILabel>();
		UILabel component4 = base.transform.FindChildByName("lbScore").GetComponent<UILabel>();
		this.avatar = base.transform.FindChildByName("AvatarTexture").GetComponent<UITexture>();
		component.text = idNumber.ToString();
		if (idNumber <= 3)
		{
			component2.gameObject.SetActive(true);
			component.gameObject.SetActive(false);
			component2.spriteName = "rnk_" + idNumber.ToString();
		}
		else
		{
			component2.gameObject.SetActive(false);
			component.gameObject.SetActive(true);
		}
		component3.text = data.user.name;
		// The score is the run distance and is shown with an "m" suffix.
		component4.text = data.score.ToString() + "m";
        // The avatar is requested by user id at 100x100 and filled into this row's texture.
        FacebookManager.Instance.GetAvartarById(data.user.id, this.avatar, 100, 100);
	}

	public void LoadMore()
	{
		RankingTable.Instance.LoadMore();
	}
}
