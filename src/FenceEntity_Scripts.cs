/*
 * Breakable fence enemy with 120 HP and 100 defence. Each OnEnable re-inits it, restores its layer
 * and adds it to MapManager's obstruction list. Player-layer characters that bump it are held with
 * ForceStop. At zero HP it plays Cracked and takes the player's layer. It starts fading at 0.5 s.
 * At 1 s it releases held characters, removes stuck shuriken and bow bullets, deactivates and
 * leaves the obstruction list.
 */
using UnityEngine;
using System.Collections;

public class FenceEntity_Scripts : BaseEnemy {
	Collider[] hitColliders;
	ArrayList heldCharacters;
	CharacterEntity characterEntity;
	public Transform posTrigger;
	float radius = 10;

	int orgLayer;
	void Awake(){
		orgLayer = gameObject.layer;
	}

	// Use this for initialization
	void OnEnable () {
		Init();
		// The layer is restored after Init because a destroyed fence moved itself onto the
		// player's layer.
		gameObject.layer = orgLayer;
	}

	public override void Init (params object[] inputs)
	{
		base.Init (inputs);
		CurrentCharacterType = CharacterType.ENEMY;
		CurrentActionType = ActionType.IDLE;
		CurrentHp = MaxHP = 120;
		
		Defence = 100;
		Diffusion = false;
		CurrentAnimator = this.GetComponent<tk2dSpriteAnimator>();
		CurrentAnimator.StopAndResetFrame();		
		GetComponent<tk2dSprite>().color = Color.white;
		rigidbody.isKinematic = false;
		heldCharacters = new ArrayList();
		// This runs on every enable; RemoveFence's Remove is the matching call when the fence
		// breaks.
		MapManager.Instance.ListObstructions.Add(MyTransform);
	}

	public override void Reset ()
	{
		base.Reset ();
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		// Hits on a broken fence are ignored, so the death sequence and its scheduled Invokes
		// start only once.
		if(CurrentActionType == ActionType.DIED)
			return;
		CurrentHp -= damage;
		HpBar.gameObject.SetActive(true);
		// The clip x is the HP fraction minus one. For example, 60 of 120 HP gives -0.5, so only
		// half of the bar lies inside the sprite.
		HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0, 1,1);
		if(CurrentHp <= 0)
		{
			CurrentActionType = ActionType.DIED;
			CurrentAnimator.Play("Cracked");
			AudioManager.Instance.PlayExplodeSound(WeaponType.FENCE);
			gameObject.layer = CharacterManager.Instance.player.gameObject.layer;
			Invoke("AlphaFence", .5f);
			Invoke("RemoveFence", 1);
       }
	}
	// Update is called once per frame
	void Update () {
	}

	public override void OnCollisionEnter (Collision collision)
	{
        if (LayerMask.LayerToName(collision.gameObject.layer).Equals("Default"))
		{
			// On landing on a Default-layer object, the bar is counter-rotated against the fence's
			// tilt right away. After 1 s the body turns kinematic and the bar is levelled.
			StartCoroutine(IESetKinematic());
			HpBar.transform.localEulerAngles = new Vector3(-transform.localEulerAngles.x, -transform.localEulerAngles.y, -transform.localEulerAngles.z);
		}
		else if (LayerMask.LayerToName(collision.gameObject.layer).Equals("Player"))
		{
			characterEntity = collision.gameObject.GetComponent<CharacterEntity>();
			heldCharacters.Add(characterEntity);
			characterEntity.ForceStop = true;
		}
	}

	IEnumerator IESetKinematic(){
		yield return new WaitForSeconds(1);
		rigidbody.isKinematic = true;
		HpBar.eulerAngles = Vector3.zero;
	}

	void AlphaFence(){
		GetComponent<TweenAlphaTk2d>().enabled = true;
	}

	void RemoveFence(){
		for(int i = 0; i < heldCharacters.Count; i++)
		{
			// The cast's Unity null check skips held characters that have since been destroyed.
			if(heldCharacters[i] as CharacterEntity != null)
				((CharacterEntity)heldCharacters[i]).ForceStop = false;
		}
		
		// Bullets stuck in the fence are its children, so they are cleared before it is
		// deactivated.
		foreach(Transform trans in transform){
			if(trans.GetComponent<ShurikenBullet>() != null)
				trans.GetComponent<ShurikenBullet>().RemoveBullet(null);
			else if(trans.GetComponent<BowBullet>() != null)
				trans.GetComponent<BowBullet>().DeleteBow();
		}
		gameObject.SetActive(false);
		MapManager.Instance.ListObstructions.Remove(MyTransform);
	}

	void OnDrawGizmos(){
		Gizmos.color = new Color(1, 1, 1, 0.5F);
		Gizmos.DrawSphere(posTrigger.transform.position, radius);
	}
}
