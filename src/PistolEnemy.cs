/*
 * A ground enemy that spawns 85 units along x and 10 up from the camera and turns to face its
 * target on every update. When following the player, it walks until it is within firing range.
 * Attack fires on a randomised timer while the target is close enough. Hits lower HP and can hold
 * it in a hit animation. Setting CurrentActionType to DIED calls Died, which starts the IEDie
 * death sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PistolEnemy : BaseEnemy {
	
	public override void Init (params System.Object[] inputs)
	{
		base.Init (inputs);
		this.CurrentEnemyType = EnemyType.PISTOL_ENEMY;
		this.CurrentActionType = ActionType.RUN_FORWARD;
		this.DistanceToTarget = UnityEngine.Random.Range(20f, 30f);
		this.MinTimeAttack = 0.5f;
		this.MaxTimeAttack = 2f;
		this.TimeToNextShoot = UnityEngine.Random.Range (MinTimeAttack, MaxTimeAttack);
		this.Speed = 800;
		this.OrgSpeed = Speed;
		this.CurrentHp = this.MaxHP = 95;
		this.Defence = 10;
		this.Diffusion = true;
		this.Money = 10;
		
		transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85, GameManager.Instance.gameCamera.transform.localPosition.y + 10, transform.localPosition.z);
		
		// inputs[0] must be a boxed int distance; it sets Level.
		int currentDistance = (int)inputs[0];
		this.Level = AppearanceEnemy.GetEnemyLevelByDistance(currentDistance);
		
		this.IsInited = true;
	}
	
	public override void Reset ()
	{
		base.Reset ();
		this.rigidbody.constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
		this.rigidbody.drag = 10;
	}
	
	public override void DoUpdate ()
	{
		base.DoUpdate ();
		
		//Change direction if target behind enemy
		if(this.MyTransform.position.x > this.TargetTransform.position.x)
		{
			// With the target at smaller x the body faces with scale x 1, otherwise -1, and the HP
			// bar takes the same sign.
			this.MyTransform.localScale = new Vector3(1F, this.MyTransform.localScale.y, this.MyTransform.localScale.z);
			
			if(this.HpBar.gameObject.activeSelf == true)
			{
				if(HpBar.localScale.x != 1)
				{
					this.HpBar.localScale = new Vector2(1, HpBar.localScale.y);
				}
			}
		}
		else
		{
			this.MyTransform.localScale = new Vector3(-1F, this.MyTransform.localScale.y, this.MyTransform.localScale.z);
			
			if(this.HpBar.gameObject.activeSelf == true)
			{
				if(HpBar.localScale.x != -1)
				{
					this.HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
				}
			}
		}
		
		// MoveByAI runs only in idle, running or frozen states, and only while following the
		// player.
		switch (this.CurrentActionType) {
		case ActionType.IDLE:
		case ActionType.RUN_FORWARD:
		case ActionType.FREEZE:
			if(this.ForceFollowPlayer)
			{
				MoveByAI();
			}
			break;
		case ActionType.JUMP:
			break;
		case ActionType.DIED:
			break;
		}
	}
	
	public override void Attack ()
	{
		base.Attack ();

		// Outside DistanceToTarget the shot timer also stops advancing.
		if(Vector2.Distance(this.MyTransform.position, this.TargetTransform.position) > DistanceToTarget)
			return;

		// The timer grows by delta time per call. Past the interval it fires at the target's x,
		// with y jitter of up to 2, and draws a new interval of 0.5 to 2 s.
		if(this.ElapsedTimeToNextShoot > this.TimeToNextShoot)
		{
			this.ElapsedTimeToNextShoot = 0;
			
			Vector3 playerPos = this.TargetTransform.position;
			playerPos = new Vector2(playerPos.x, UnityEngine.Random.Range(playerPos.y - 2, playerPos.y + 2));
			this.CurrentWeapon.CreateBullet(playerPos);
			
			this.TimeToNextShoot = UnityEngine.Random.Range (MinTimeAttack, MaxTimeAttack);
		}
		else
		{
			this.ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}
	
	public override void Died ()
	{
		base.Died ();
		StartCoroutine(IEDie());
	}
	
	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		
		if(this.CurrentActionType == ActionType.DIED)
			return;
		
		// A standing or running enemy turns IDLE and plays a head or body hit, which
		// HitCompleteDelegate ends.
		if (this.CurrentActionType == ActionType.IDLE || this.CurrentActionType == ActionType.RUN_FORWARD || this.CurrentActionType == ActionType.RUN_BACK)
		{
			this.IsHit = true;
			this.CurrentActionType = ActionType.IDLE;
			
			// A contact more than 0.06 above the enemy's local y counts as a head shot.
			if(contactPoint.y - this.MyTransform.localPosition.y > 0.06f)
			{
				CurrentAnimator.Play("Headshot");
			}
			else
			{
				CurrentAnimator.Play("Hit");
			}
			CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
		}
		
		this.CurrentHp -= damage;
		this.HpBar.gameObject.SetActive(true);
		// Example: 95 HP minus 38 damage leaves 57, giving a clip x of 57/95 - 1 = -0.4.
		this.HpBarContent.ClipRect = new Rect((this.CurrentHp /this.MaxHP)-1, 0, 1, 1);
		if(this.CurrentHp <= 0)
		{
			CurrentActionType = ActionType.DIED;
		}
	}
	
	public override ActionType CurrentActionType {
		get {
			return base.CurrentActionType;
		}
		set {
			if(base.CurrentActionType != value)
			{
				// The value is stored before the switch, so Died sees DIED and later damage
				// returns early.
				base.CurrentActionType = value;
				
				switch (CurrentActionType) {
				case ActionType.IDLE:
				case ActionType.FREEZE:
					CurrentAnimator.Stop();
					if(AvatarSprite.spriteId != 7)
					{
						AvatarSprite.SetSprite(7);
					}
					break;
				case ActionType.RUN_FORWARD:
					CurrentAnimator.Play("Run");
					break;
				case ActionType.JUMP:
					break;
				case ActionType.DIED:
					Died();
					break;
				}
			}
		}
	}
	
	public override void MoveByAI ()
	{
		base.MoveByAI ();
		
		// Stops in IDLE once within firing range.
		if(CurrentDistanceToTarget <= DistanceToTarget)
		{
			CurrentActionType = ActionType.IDLE;
		}
	}
	
	public override void InitWeapon ()
	{
		// Created once; later calls keep the existing weapon.
		if(this.CurrentWeapon == null)
		{
			Transform weaponSlot = Utilizer.FindChildByName(MyTransform, "Weapon");
			GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/Pistol")) as GameObject;
			this.CurrentWeapon = go.GetComponent<WeaponBase>();
			go.transform.parent = weaponSlot;
			go.transform.localPosition = Vector3.zero;
			CurrentWeapon.Init(this, WeaponType.PISTOL);
		}
	}
	
	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter (coll);
	}
	
	/// <summary>
	/// The sequence lasts 1.4 s. The body tilts to 80 degrees, with the sign set by its side of the
	/// target. After 0.2 s it shows the second sprite at 90, after another 0.2 s it freezes every
	/// axis, and 1 s later DeleteEnemy removes it.
	/// </summary>
	IEnumerator IEDie()
	{
		this.TweenAlphaBody.enabled = true;
		this.CurrentWeapon.gameObject.SetActive(false);
		this.HpBar.gameObject.SetActive(false);

		this.CurrentAnimator.Stop();

		this.AvatarSprite.SetSprite("E_die");
		MyRigidbody.constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX);
		Hashtable rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -80f : 80f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
		iTween.RotateTo(this.gameObject, rotateOption);
		
		yield return new WaitForSeconds(0.2f);
		
		this.AvatarSprite.SetSprite("E_die_2");
		rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -90f : 90f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
		iTween.RotateTo(this.gameObject, rotateOption);
		
		yield return new WaitForSeconds(0.2f);
		
		MyRigidbody.constraints = (RigidbodyConstraints.FreezeAll);
		
		yield return new WaitForSeconds(1);
		
		CharacterManager.Instance.DeleteEnemy(this);
	}

}
