/*
 * Cage that starts fading and turns off its collider when touched by a Player-tagged object.
 * RemovePrison reparents and rescues the hostage, then destroys the cage.
 */
using UnityEngine;

public class Prison : MonoBehaviour {
	public TweenAlphaTk2d alphaEffect;
	public Hostage hostage;

	void OnCollisionEnter(Collision collision){
		if(collision.transform.tag.Equals("Player")){
			alphaEffect.enabled = true;
            collider.enabled = false;
		}
	}
	
	public void RemovePrison(){
		hostage.transform.parent = CharacterManager.Instance.transform;
		hostage.Rescue();
        Destroy(gameObject);
	}
}
