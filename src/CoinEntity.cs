/*
 * Dropped coin. On Start it hops 5 units up in 0.2 s and schedules a fade after 5 s, followed by
 * removal 0.4 s later. When it touches a Player-layer object, it adds Money to the total, attaches
 * to that object and rises along a short path. isPlayerGet stops the pending removal from
 * destroying it mid-flight, and completeMove destroys it at the end.
 */
using UnityEngine;

public class CoinEntity : MonoBehaviour {
	
	public int Money{
		get;
		set;
	}
	
	bool isPlayerGet;
	
	public float power = 1000.0f;
	public float radius = 5.0f;

	void Start () {
		iTween.MoveTo(gameObject, iTween.Hash("y", transform.localPosition.y + 5, "islocal", true, "time", .2f, "easetype", iTween.EaseType.easeOutCubic)); 
		Invoke("fadeoutCoin", 5);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnCollisionEnter(Collision collision){
		if(LayerMask.LayerToName(collision.gameObject.layer).Equals("Player")){
			AudioManager.Instance.PlayEffectSound(SoundEffectType.COIN);
			rigidbody.useGravity = false;
			collider.isTrigger = true;
			GameManager.Instance.Money += Money;
			// The coin is reparented and moved to the player's origin, so the local path below
			// follows the player.
			transform.parent = collision.transform;
			Vector3 position = Vector3.zero;
			transform.localPosition = position;
			Vector3[] path = new Vector3[3];
			path[0] = position;
			// The path climbs to 8 units above the player and then settles back to 5 over 0.5 s.
			path[1] = position + new Vector3(0, 8, 0);
			path[2] = position + new Vector3(0, 5, 0);
			iTween.MoveTo(gameObject, iTween.Hash("movetopath", false,  "islocal", true, "path", path, "time", .5f, "easetype", iTween.EaseType.linear, "oncomplete", "completeMove" ));
			isPlayerGet = true;
		}
	}
	
	void completeMove(){
		isPlayerGet = false;
		removeCoin();
	}
	void fadeoutCoin(){
		GetComponent<TweenAlphaTk2d>().enabled = true;
		Invoke("removeCoin", .4f);
	}
	void removeCoin(){
		if(!isPlayerGet)
			Destroy(gameObject);
	}
}
