/*
 * Fills one leaderboard row from a PlayerWithScore, finding its parts by child name. Ranks 1 to 3
 * show the "rnk_" sprite and hide the number label, while other ranks show the number. The score
 * is shown with an "m" suffix. The avatar is fetched through FacebookManager at 100×100.
 * IsLoadMore turns the row into a load-more entry, and LoadMore passes the request on to
 * RankingTable.
 */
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

	public void InitData(int idNumber, PlayerWithScore data)
	{
		UILabel lblNumber = base.transform.FindChildByName("LblNumber").GetComponent<UILabel>();
		UISprite spriteNumber = base.transform.FindChildByName("Number").GetComponent<UISprite>();
		UILabel lblName = base.transform.FindChildByName("lbName").GetComponent<UILabel>();
		UILabel lblScore = base.transform.FindChildByName("lbScore").GetComponent<UILabel>();
		this.avatar = base.transform.FindChildByName("AvatarTexture").GetComponent<UITexture>();
		lblNumber.text = idNumber.ToString();
		if (idNumber <= 3)
		{
			spriteNumber.gameObject.SetActive(true);
			lblNumber.gameObject.SetActive(false);
			spriteNumber.spriteName = "rnk_" + idNumber.ToString();
		}
		else
		{
			spriteNumber.gameObject.SetActive(false);
			lblNumber.gameObject.SetActive(true);
		}
		lblName.text = data.user.name;
		lblScore.text = data.score.ToString() + "m";
        FacebookManager.Instance.GetAvartarById(data.user.id, this.avatar, 100, 100);
	}

	public void LoadMore()
	{
		RankingTable.Instance.LoadMore();
	}
}
