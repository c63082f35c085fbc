/*
 * Map marker for a leaderboard score. Init fills the labels, flags whether the score belongs to
 * the logged-in Facebook user, and sets scorePos to ten times the score. Update destroys the
 * marker once it is 100 units behind the camera. It reveals the body when the marker gets within
 * 40 units of scorePos, then requests the next marker unless the player died. For the user's own
 * score, it shows the new-score badge once the player passes it.
 */
using UnityEngine;

public class ScoreMap : MonoBehaviour {
	public UILabel lbName, lbScore;
	public UITexture avatarTexture;

	public UITexture AvatarTexture {
		get {
			return avatarTexture;
		}
		set {
			avatarTexture = value;
		}
	}

	bool isInited;
	MapManager mapManager;//check remove this map
	
	public GameObject body, info, newScore;
	Transform playerTransform, myTransform, cameraTransform;
	
	public Hostage hostage;
	public void Init(PlayerWithScore score, MapManager mapManager){
		body.SetActive(false);
		this.mapManager = mapManager;
		if(score.user.id.Equals(FB.UserId))
			hostage.IsMe = true;
		else
			hostage.IsMe = false;
		lbScore.text = score.score.ToString() + "m";
		lbName.text = score.user.name;
		playerTransform = CharacterManager.Instance.player.transform;
		myTransform = transform;
		cameraTransform = GameManager.Instance.gameCamera.transform;
		isInited = true;
		// Example: a score of 25 gives scorePos 250, so the body is revealed once the marker's x
		// reaches 210.
		scorePos = score.score * 10f;
	}
	
	float scorePos;
	void Update(){
		if(!isInited)
			return;
		if(myTransform.position.x < cameraTransform.position.x - 100){
			Destroy(gameObject);
			return;
		}
		
		if(!body.activeSelf)
			if(scorePos - 40 <= myTransform.position.x){
				myTransform.parent = MapManager.Instance.transform;
				info.transform.parent = body.transform;
				info.transform.position = new Vector3(hostage.transform.position.x, info.transform.position.y, info.transform.position.z);
				lbName.gameObject.SetActive(true);
				body.SetActive(true);
				body.transform.position += new Vector3(30,0,0);
				// The return after the reveal delays the new-score check by one frame.
				if(CharacterManager.Instance.player.CurrentActionType != ActionType.DIED)
					mapManager.CreateScoreMap();
				return;
			}
		
		if(newScore != null)
			if(myTransform.position.x <= playerTransform.position.x && hostage.IsMe && !newScore.activeSelf){
				newScore.transform.parent = avatarTexture.transform.parent;
				newScore.SetActive(true);
				playerTransform.GetComponent<PlayerEntity_Scripts>().ShowNewScore(info.transform);
				GameManager.Instance.GetNewScore();
			}
		
	}
}
