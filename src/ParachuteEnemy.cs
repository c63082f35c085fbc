/*
 * A parachuting enemy that spawns 35 units along x and 20 up from the camera and falls under high
 * drag. If it follows the player, it walks until it is within firing range. A hit while airborne
 * removes the parachute, drops drag from 20 to 5 and starts an air timer; the next collision turns
 * that time into fall damage. A first collision while the parachute is still worn instead detaches
 * a copy that tweens away. Attack fires a randomly chosen weapon on a timer, and death runs IEDie
 * before DeleteEnemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParachuteEnemy : BaseEnemy {

	public GameObject parachute;
	public GameObject tempParachute;
	public TweenAlphaTk2d tweenAlpha;
	public TweenScale tweenScale;
	public TweenPosition tweenPosition;

	/// <summary>
	/// Seconds since the airborne hit. OnCollisionEnter turns it into damage and clears it.
	/// </summary>
	private float elapsedTimeToGrounding;
	/// <summary>
	/// Set only by a first hit that lands while drag is still 20; cleared on the next collision.
	/// </summary>
	private bool isHitOnAir;
	/// <summary>
	/// Keeps the detach effect in OnCollisionEnter from running twice. Reset clears it.
	/// </summary>
	private bool inactiveParachute;
	private Vector3 orgParachutePos;

	public override void Init (params object[] inputs)
	{
		base.Init (inputs);
		this.CurrentEnemyType = EnemyType.PARACHUTE_ENEMY;
		this.CurrentActionType = ActionType.IDLE;
		this.DistanceToTarget = UnityEngine.Random.Range(20f, 30f);
		this.MinTimeAttack = 1.5f;
		this.MaxTimeAttack = 3f;
		this.TimeToNextShoot = UnityEngine.Random.Range (MinTimeAttack, MaxTimeAttack);
		this.Speed = 800;
		this.OrgSpeed = Speed;
		this.CurrentHp = this.MaxHP = 95;
		this.Defence = 10;
		this.Diffusion = true;
		this.Money = 30;

		transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 35, GameManager.Instance.gameCamera.transform.localPosition.y + 20, transform.localPosition.z);
		
		int currentDistance = (int)inputs[0];
		this.Level = AppearanceEnemy.GetEnemyLevelByDistance(currentDistance);
		
		this.IsInited = true;
	}
	
	public override void Reset ()
	{
		base.Reset ();
		this.rigidbody.constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
		// Drag 20 is the value GetShootAtContact checks to tell that a hit came in the air.
		this.rigidbody.drag = 20;
		if(this.parachute != null && !this.parachute.activeSelf)
		{
			this.parachute.SetActive(true);
		}

		// Rewinds the detach tweens so the next landing can play them again.
		this.tweenAlpha.ResetToBeginning();
		this.tweenScale.ResetToBeginning();
		this.tweenPosition.ResetToBeginning();

		this.tempParachute.transform.localEulerAngles = Vector3.zero;
		// Records the copy's local position only while the field is still zero, that is, on the
		// first Reset.
		if(this.orgParachutePos == Vector3.zero)
		{
			this.orgParachutePos = this.tempParachute.transform.localPosition;
		}

		this.inactiveParachute = false;
	}

	public override void DoUpdate ()
	{
		base.DoUpdate ();

		if(this.isHitOnAir)
		{
			this.elapsedTimeToGrounding += Time.deltaTime;
		}

		// A non-following enemy neither turns nor moves here, but Attack can still fire.
		if(!this.ForceFollowPlayer)
			return;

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
		
		// The range limit applies only when following; otherwise the enemy shoots at any distance.
		if(Vector2.Distance(this.MyTransform.position, this.TargetTransform.position) > this.DistanceToTarget && ForceFollowPlayer)
			return;

		if(CurrentWeapon == null)
			return;

		// Same shot timer as the other enemies, here with intervals of 1.5 to 3 s and y jitter of
		// 2 units.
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

		if(this.CurrentWeapon)
		{
			this.CurrentWeapon.gameObject.SetActive(false);
		}
		this.HpBar.gameObject.SetActive(false);
		this.CurrentAnimator.Stop();

		StartCoroutine(IEDie());
	}
	
	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		
		if(this.CurrentActionType == ActionType.DIED)
			return;
		
		// Only a standing or running enemy reacts. It turns IDLE and plays a head or body hit,
		// which HitCompleteDelegate ends.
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

		// Any hit on a living enemy removes the parachute. OnCollisionEnter's detach effect then
		// no longer runs, because it needs the parachute active.
		DeleteParachute();

		// Drag 5, down from 20, makes the enemy fall faster. The drag check makes only the first
		// hit start the air timer, and only while the parachute's drag of 20 shows it in the air.
		if(this.MyRigidbody.drag != 5)
		{
			this.isHitOnAir = this.MyRigidbody.drag == 20;
			this.MyRigidbody.drag = 5;
		}

		this.CurrentHp -= damage;
		this.HpBar.gameObject.SetActive(true);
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
				base.CurrentActionType = value;
				
				switch (CurrentActionType) {
				case ActionType.IDLE:
				case ActionType.FREEZE:
					CurrentAnimator.Stop();
					if(ForceFollowPlayer)
					{
						if(AvatarSprite.spriteId != 7)
						{
							AvatarSprite.SetSprite(7);
						}
					}
					else
					{
						if(AvatarSprite.spriteId != 20)
						{
							AvatarSprite.SetSprite(20);
						}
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
		
		// Stops in IDLE once the base movement brings it within firing range.
		if(CurrentDistanceToTarget <= DistanceToTarget)
		{
			CurrentActionType = ActionType.IDLE;
		}
	}
	
	public override void InitWeapon ()
	{
		// The weapon is created once and kept across later calls.
		if(this.CurrentWeapon == null)
		{
			base.InitWeapon ();

			Transform weaponSlot = Utilizer.FindChildByName(MyTransform, "Weapon");
			GameObject go;
			
			// Int Range excludes its top, so rand is 0, 1 or 2, choosing pistol, machine gun or
			// shotgun with equal chance.
			int rand = UnityEngine.Random.Range(0, 3);
			
			switch (rand) {
			case 0:
				go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/PISTOL")) as GameObject;
				this.CurrentWeapon = go.GetComponent<WeaponBase>();
				go.transform.parent = weaponSlot;
				go.transform.localPosition = Vector3.zero;
				CurrentWeapon.Init(this, WeaponType.PISTOL);
				break;
			case 1:
				go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/MACHINEGUN")) as GameObject;
				this.CurrentWeapon = go.GetComponent<WeaponBase>();
				go.transform.parent = weaponSlot;
				go.transform.localPosition = Vector3.zero;
				CurrentWeapon.Init(this, WeaponType.MACHINEGUN);
				break;
			case 2:
				go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/SHOTGUN")) as GameObject;
				this.CurrentWeapon = go.GetComponent<WeaponBase>();
				go.transform.parent = weaponSlot;
				go.transform.localPosition = Vector3.zero;
				CurrentWeapon.Init(this, WeaponType.SHOTGUN);
				break;
			default:
				go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/PISTOL")) as GameObject;
				this.CurrentWeapon = go.GetComponent<WeaponBase>();
				go.transform.parent = weaponSlot;
				go.transform.localPosition = Vector3.zero;
				CurrentWeapon.Init(this, WeaponType.PISTOL);
				break;
			}

			this.CurrentWeapon.ChangeWeapon();
		}
	}
	
	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter (coll);

		// The detach effect plays only on the first collision with the parachute still worn. The
		// real parachute hides and a copy moves under the enemy's parent so it stays behind. The
		// copy then fades, scales and slides 3 units down from the enemy's spot, with its collider
		// off.
		if(parachute != null && parachute.activeSelf && !inactiveParachute)
		{
			this.inactiveParachute = true;
			this.parachute.SetActive(false);
			this.tempParachute.SetActive(true);
			this.tempParachute.transform.parent = MyTransform.parent;
			this.tweenPosition.from = this.MyTransform.localPosition;
			this.tweenPosition.to = this.MyTransform.localPosition + new Vector3(0, - 3, 0);
			this.tempParachute.GetComponent<MeshCollider>().enabled = false;
			this.tweenAlpha.enabled = true;
			this.tweenScale.enabled = true;
			this.tweenPosition.enabled = true;
			if(this.AvatarSprite.spriteId != 7)
			{
				this.AvatarSprite.SetSprite(7);
			}
		}

		if(this.isHitOnAir)
		{
			this.isHitOnAir = false;
			// Fall damage is 250 per second in the air. Example: 0.4 s gives 100, which kills a 95
			// HP enemy.
			float damage = this.elapsedTimeToGrounding * 250f;
			this.elapsedTimeToGrounding = 0;
			
			// A zero timer, such as landing in the same frame as the hit, deals nothing.
			if(damage > 0)
			{
				this.CurrentHp -= damage;
				this.HpBar.gameObject.SetActive(true);
				this.HpBarContent.ClipRect = new Rect((this.CurrentHp /this.MaxHP)-1, 0, 1, 1);
				if(this.CurrentHp <= 0)
				{
					CurrentActionType = ActionType.DIED;
				}
			}
		}
		
		// Any collision while dead keeps the HP bar hidden.
		if(this.CurrentActionType == ActionType.DIED)
		{
			this.HpBar.gameObject.SetActive(false);
			return;
		}
	}

	public void DeleteParachute()
	{
		if(parachute != null && parachute.activeSelf)
		{
			this.parachute.SetActive(false);
		}
	}

	/// <summary>
	/// Death lasts 1.4 s on either path. The body tilts to 80 degrees, with the sign set by its
	/// side of the target, and 0.2 s later shows the second sprite at 90. It then waits 1.2 s, or
	/// for a following enemy 0.2 s, a full freeze and 1 s more.
	/// </summary>
	IEnumerator IEDie()
	{
		this.TweenAlphaBody.enabled = true;
		
		this.AvatarSprite.SetSprite("E_die");
		MyRigidbody.constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX);
		Hashtable rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -80f : 80f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
		iTween.RotateTo(this.gameObject, rotateOption);

		yield return new WaitForSeconds(0.2f);
		
		this.AvatarSprite.SetSprite("E_die_2");
		rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -90f : 90f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
		iTween.RotateTo(this.gameObject, rotateOption);

		if(!ForceFollowPlayer)
		{
			yield return new WaitForSeconds(1.2f);
		}
		else
		{
			yield return new WaitForSeconds(0.2f);

			MyRigidbody.constraints = (RigidbodyConstraints.FreezeAll);
			yield return new WaitForSeconds(1);
		}

		// Only x is zeroed. y and z keep the body's final position.
		NearestIdlePosition = new Vector3(0, MyTransform.position.y, MyTransform.position.z);
		CharacterManager.Instance.DeleteEnemy(this);
	}

	/// <summary>
	/// Hides the detached parachute copy.
	/// </summary>
	public void InActiveParachute()
	{
		this.tempParachute.SetActive(false);
	}
}
