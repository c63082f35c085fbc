/*
 * Fills one leaderboard row with the rank, the name, the score followed by "m", and the user's
 * avatar loaded at 100 by 100.
 */
using UnityEngine;

public class MyRanking : MonoBehaviour
{
    public UILabel lbNumber;
    public UILabel lbName;
    public UILabel lbScore;
    public UITexture avatar;

    public void InitData(int idNumber, PlayerWithScore data)
    {
        lbNumber.text = idNumber.ToString();
        lbName.text = data.user.name;
        lbScore.text = data.score + "m";
        FacebookManager.Instance.GetAvartarById(data.user.id, avatar, 100, 100);
    }
}
