/*
 * Plays the coin sound 50 times, 0.03 s apart, about 1.5 s in total.
 */
using UnityEngine;
using System.Collections;

public class ToyEntity : MonoBehaviour {


	void Start () {
		StartCoroutine (CoinUp ());
	}
	
	IEnumerator CoinUp () {
		for (int i = 0; i < 50; i++) {
			AudioManager.Instance.PlayEffectSound(SoundEffectType.COIN);
			yield return new WaitForSeconds (0.03f);
		}
	}
}
