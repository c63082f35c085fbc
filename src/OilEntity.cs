/*
 * Explosive oil barrel enemy with 120 HP and 30 defence. OnEnable re-inits it: it finds the HP
 * bar, resets the sprite, sets drag 20 and registers it as an obstruction. Shots lower HP and show
 * sparks and the bar. At zero HP it shows the explode sprite, calls Fire, takes the player's layer
 * and is removed after 1.5 s, releasing held characters and stuck bullets. Fire damages every
 * CharacterEntity within radiusFire and calls the player's ReleaseOil.
 */
using UnityEngine;
using System.Collections;

public class OilEntity : CharacterEntity {

		public Transform centerOfMass;
	
		Transform HpBar;
		tk2dClippedSprite HpBarContent;
	
		Collider[] hitColliders;
		ArrayList heldCharacters;
		CharacterEntity characterEntity;
		tk2dSprite CurrentSprite;	
		public Transform posTrigger;
		public float radius;

		GameObject mExplode;
		float Attack;
		bool isFire;
		int orgLayer;
		void Awake(){
			orgLayer = gameObject.layer;
		}
		// Use this for initialization
		void OnEnable () {
			Init();
			gameObject.layer = orgLayer;
		}

		float power = 100f;
		public float radiusFire = 10;

		public override void Init (params object[] inputs)
		{
			// This must run first, because MyTransform, which is added to the obstruction list at
			// the end, is cached there.
			base.Init ();
			
			isFire = false;
			CurrentCharacterType = CharacterType.ENEMY;
			CurrentActionType = ActionType.IDLE;
			CurrentHp = MaxHP = 120;
			Defence = 30;
			Attack = 500;
			Diffusion = false;
			HpBar = Utilizer.FindChildByName(transform, "HpBar");
			HpBarContent = Utilizer.FindChildByName(HpBar, "Hp").GetComponent<tk2dClippedSprite>();
			CurrentSprite = GetComponent<tk2dSprite>();
			CurrentSprite.SetSprite("oil_barrel");
			// The high drag damps the barrel's fall until it touches Default ground, where
			// OnCollisionEnter sets drag back to 0.
			rigidbody.drag = 20;
			HpBarContent.transform.parent.gameObject.SetActive(false);
			rigidbody.isKinematic = false;
			heldCharacters = new ArrayList();
			mExplode = MyPrefabManager.GetCommonPrefabPath("ExplosionBig") as GameObject;
			// centerOfMass must be assigned; its local offset becomes the rigidbody's centre of
			// mass.
			rigidbody.centerOfMass = centerOfMass.localPosition;
			MapManager.Instance.ListObstructions.Add(MyTransform);
		}
	
		public override void GetShootAtContact (float damage, Vector3 contactPoint)
		{
			if(CurrentActionType == ActionType.DIED)
				return;
			
			CurrentHp -= damage;
			HpBar.gameObject.SetActive(true);
			// Example: 30 of 120 HP gives a clip x of -0.75, so a quarter of the bar stays
			// visible.
			HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0, 1,1);
			
			GameObject hitEffect = Instantiate(ShootToSteelEffect) as GameObject;
			hitEffect.transform.parent = transform;
			hitEffect.transform.position = new Vector2(contactPoint.x, contactPoint.y);
			hitEffect.SetActive(true);
			hitEffect.GetComponent<ParticleSystem>().Play();
			
			if(CurrentHp <= 0)
			{
				rigidbody.isKinematic = false;
				CurrentSprite.SetSprite("oil_barrel_explode");
				HpBar.gameObject.SetActive(false);
				// Fire runs while HP is already at or below zero. The barrel's own collider is
				// inside the overlap sphere, but GetHit skips it for that reason.
				Fire();
				CurrentActionType = ActionType.DIED;
				
				gameObject.layer = CharacterManager.Instance.player.gameObject.layer;
				Invoke("RemoveBarrel", 1.5f);
			}
			AudioManager.Instance.PlayBulletSound();
		}
	
		void Fire(){
			isFire = true;  
			float sizeExplosion = 1;
			GameObject effect = Instantiate(mExplode) as GameObject;
			effect.transform.parent = CharacterManager.Instance.transform;
			effect.transform.position = new Vector3(transform.position.x, transform.position.y, -.1f);
			effect.transform.localScale = new Vector3(sizeExplosion, sizeExplosion, 1);
			effect.SetActive(true);
	  
			Collider[] colliders = Physics.OverlapSphere(transform.position , radiusFire);
			for(int i = 0; i < colliders.Length; i++){
				CharacterEntity colliderCharacter = colliders[i].gameObject.GetComponent<CharacterEntity>();
		  
				// Colliders without a CharacterEntity pass null, which GetHit ignores.
				GetHit(colliderCharacter, true);
				
				// Only rigidbodies on objects with this barrel's name are pushed. The force is
				// 10000, from a point jittered up to 2 units in x, with upward modifier 10, and it
				// uses radius rather than radiusFire.
				if(colliders[i].rigidbody && colliders[i].gameObject.name.Equals(gameObject.name)){
			  		colliders[i].rigidbody.AddExplosionForce(power * 100, transform.position + new Vector3(Random.Range(-2f, 2f), 0, 0), radius, 10);
		  		}
			}  
	  
			AudioManager.Instance.PlayExplodeSound(WeaponType.ROCKET);
			CharacterManager.Instance.player.ReleaseOil();
			
		}
	
		public virtual void GetHit(CharacterEntity character, bool isBody){
			if(character != null)
			{
				if(character.CurrentHp <= 0)
					return;
				float damage = 0;
				if(character.tag.Equals("Player")){
					// With Attack 500, a player with defence 40 takes (250 - 10) / 5 = 48. An
					// enemy with defence 30 takes 250 - 7.5 = 242.5. Other tags get 0, which the
					// base GetShootAtContact ignores.
					damage = (Attack / 2 - character.Defence / 4) / 5f;
				}else if(character.tag.Equals("Enemy"))
				{
					damage =  Attack / 2 - character.Defence / 4;
				}
				character.GetShootAtContact(damage, transform.localPosition);
			}
		}
		
		// Update is called once per frame
		void Update () {
			// Once exploded, the bar is no longer kept level.
			if(isFire)
				return;
			HpBar.eulerAngles = Vector3.zero;
		}
	
		public override void OnCollisionEnter (Collision collision)
		{
			// After exploding, collisions no longer freeze the body or hold characters.
			if(isFire)
				return;
			// Landing on Default ground while alive clears the drag now and makes the body
			// kinematic 1 s later.
			if (LayerMask.LayerToName(collision.gameObject.layer).Equals("Default") && CurrentHp > 0)
			{
				StartCoroutine(IESetKinematic());
				rigidbody.drag = 0;
				HpBar.localEulerAngles = new Vector3(-transform.localEulerAngles.x, -transform.localEulerAngles.x, -transform.localEulerAngles.z);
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
		}
	
		void RemoveBarrel(){
			for(int i = 0; i < heldCharacters.Count; i++)
			{
				// Characters held by ForceStop are released here; entries destroyed in the
				// meantime fail the null check.
				if(heldCharacters[i] as CharacterEntity != null)
					((CharacterEntity)heldCharacters[i]).ForceStop = false;
			}
			
			foreach(Transform trans in transform){
				if(trans.GetComponent<ShurikenBullet>() != null)
					trans.GetComponent<ShurikenBullet>().RemoveBullet(null);
				else if(trans.GetComponent<BowBullet>() != null)
					trans.GetComponent<BowBullet>().DeleteBow();
			}
			// Stuck bullets are cleared first because they are children of the barrel.
			gameObject.SetActive(false);
			MapManager.Instance.ListObstructions.Remove(MyTransform);
		}
	
		void OnDrawGizmos(){
			Gizmos.color = new Color(1, 0, 0, 0.5F);
			Gizmos.DrawSphere(posTrigger.position, radius);
			Gizmos.color = new Color(1, 1, 1, 0.5F);
			Gizmos.DrawSphere(posTrigger.position, radiusFire);
		}
	}
