/*
 * Implements a machine-gun enemy with the same Init, Reset, hit, death and facing flow as the bow
 * enemy, but it never retreats. Its MoveByAI stands idle whenever the target is within
 * DistanceToTarget, and its type lets the base approach logic move it toward a target on either
 * side. Attack fires straight at the target's position on a random interval, and death plays the
 * same tilt-and-delete coroutine.
 */
using UnityEngine;
using System.Collections;

///
/// Khi bi hit: 
///  - enemy di chuyển
///  - enemy bắn súng máy
///
public class MachineEnemy : BaseEnemy
{
	
	public override void Init (params object[] inputs)
	{
		base.Init (inputs);
		// This type is not excluded by the base MoveByAI, so the enemy can walk right as well as
		// left toward its target.
		CurrentEnemyType = EnemyType.MACHINE_GUN_ENEMY;
		// Nhay vao la chay luon
		CurrentActionType = ActionType.RUN_FORWARD;
		// tam xa voi player
		DistanceToTarget = Random.Range (20f, 30f);
		// attack range
		MinTimeAttack = 1;
		// Shot interval bounds, in seconds, for Attack; the Level setter later shrinks them.
		MaxTimeAttack = 3;
		
		// an enable to shoot
		TimeToNextShoot = Random.Range (MinTimeAttack, MaxTimeAttack);
		Speed = 800;
		OrgSpeed = Speed;

		// These values must come before Level, whose setter scales hp, defence, money and timings
		// from what is set here; at level 5, MaxHP 95 becomes 95 + 2 × 95 = 285.
		CurrentHp = MaxHP = 95;
		Defence = 10;
		Diffusion = true;
		Money = 15;
		
		// position
		this.transform.localPosition = new Vector3 (GameManager.Instance.gameCamera.transform.localPosition.x + 85,
				GameManager.Instance.gameCamera.transform.localPosition.y + 10,
				this.transform.localPosition.z);
				
		// The first input must be a boxed int; it gives the level through AppearanceEnemy.
		int distance = (int)inputs [0];
		Level = AppearanceEnemy.GetEnemyLevelByDistance (distance);
		
		IsInited = true;
	}
	

	
	/// <summary>
	/// Reset
	/// </summary>
	public override void Reset ()
	{
		base.Reset ();
		
		// This undoes base.Reset clearing all constraints, keeping the body upright and out of Z
		// movement. Drag 10 damps sliding.
		rigidbody.constraints = 
			RigidbodyConstraints.FreezePositionZ |
				RigidbodyConstraints.FreezeRotationX |
				RigidbodyConstraints.FreezeRotationY |
				RigidbodyConstraints.FreezeRotationZ;

		rigidbody.drag = 10;
	}
	
	/// <summary>
	/// Updates this instance.
	/// </summary>
	public override void DoUpdate ()
	{
		base.DoUpdate ();
		
		// check facing direction
		if (MyTransform.position.x > TargetTransform.position.x) {
			// The body and the visible hp bar are mirrored so the enemy faces its target.
			MyTransform.localScale = new Vector3 (1, MyTransform.localScale.y, MyTransform.localScale.z);
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != 1) {
					HpBar.localScale = new Vector2 (1, HpBar.localScale.y);
				}
			}
		} else {
			MyTransform.localScale = new Vector3 (-1, MyTransform.localScale.y, MyTransform.localScale.z);
			if (HpBar.gameObject.activeSelf) {
				if (HpBar.localScale.x != -1) {
					HpBar.localScale = new Vector2 (-1, HpBar.localScale.y);
				}
			}
		}
		
		// check State
		switch (CurrentActionType) {
		case ActionType.IDLE:
			// Neu bi force follow player thi thuc hien theo AI
			if (ForceFollowPlayer) {
				MoveByAI ();
			}
			break;
		// This enemy has no RUN_BACK case, because its MoveByAI never sets that state.
		case ActionType.RUN_FORWARD:
		case ActionType.FREEZE:
			// Neu bi force follow player thi thuc hien theo AI
			if (ForceFollowPlayer) {
				MoveByAI ();
			}
			break;
		case ActionType.JUMP:
			break;
		case ActionType.DIED:
			break;
		default:
			break;
		}
		
	}
	
	// Attack player or npc and other obstructions
	public override void Attack ()
	{
		base.Attack ();
		// Out of range, the enemy neither shoots nor advances its timer.
		if (Vector2.Distance (MyTransform.position, TargetTransform.position) > DistanceToTarget) {
			return;
		}
		
		// Time adds up each call; once past the interval, the enemy fires at the target's exact
		// position and rolls a new interval.
		if (ElapsedTimeToNextShoot > TimeToNextShoot) {
			ElapsedTimeToNextShoot = 0;
			CurrentWeapon.CreateBullet(TargetTransform.position);
			
			TimeToNextShoot = Random.Range (MinTimeAttack, MaxTimeAttack);
		}
		else {
			ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}
	//------------------Override-----------------------------
	
	public override void Died ()
	{
		base.Died ();
		
		StartCoroutine (IEDie ());
	}

	public override void GetShootAtContact (float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact (damage, contactPoint);
		
		if (CurrentActionType == ActionType.DIED) {
			return;
		}
		// A stagger only interrupts IDLE or running. IsHit halts base movement until
		// HitCompleteDelegate runs at the end of the animation.
		if (CurrentActionType == ActionType.IDLE ||
			CurrentActionType == ActionType.RUN_FORWARD ||
			CurrentActionType == ActionType.RUN_BACK) {
			IsHit = true;
			CurrentActionType = ActionType.IDLE;
			// Play hit effect
			if (contactPoint.y - MyTransform.localPosition.y > 0.06f) {
				CurrentAnimator.Play ("Headshot");
			} else {				
				CurrentAnimator.Play ("Hit");
			}	
			
			CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
		}
		CurrentHp -= damage;
		
		HpBar.gameObject.SetActive (true);	
		// The clip x equals hp fraction minus one, so 95 of 95 hp gives 0 and 19 of 95 gives -0.8.
		HpBarContent.ClipRect = new Rect ((CurrentHp / MaxHP) - 1, 0, 1, 1);
		if (CurrentHp <= 0) {
			CurrentActionType = ActionType.DIED;
		}
	}
	
	public override ActionType CurrentActionType {
		get {
			return base.CurrentActionType;
		}
		set {
			// Repeated assignments of the same state do nothing, so per-frame calls from MoveByAI
			// do not restart animations. DIED also runs Died only once.
			if (base.CurrentActionType != value) {
				base.CurrentActionType = value;
				
				switch (base.CurrentActionType) {
				case ActionType.IDLE:
				case ActionType.FREEZE:
					CurrentAnimator.Stop ();
					if (AvatarSprite.spriteId != 7) {
						AvatarSprite.SetSprite (7);
					}
					break;
				case ActionType.RUN_FORWARD:
					// Speed is not changed here and stays at the value from Init.
					CurrentAnimator.Play ("Run");
					break;
				case ActionType.JUMP:
					break;
				case ActionType.DIED:
					Died ();
					break;
				default:
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the by AI.
	/// </summary>
	public override void MoveByAI ()
	{
		base.MoveByAI ();
		// The enemy stops to fire as soon as it is inside range; the base has already moved it
		// when it was outside.
		if (CurrentDistanceToTarget <= DistanceToTarget) {
			CurrentActionType = ActionType.IDLE;	
		}
	}
	
	public override void InitWeapon ()
	{
		// The weapon is created only on the first Init.
		if (CurrentWeapon == null) {
			Transform weaponTransform = Utilizer.FindChildByName (MyTransform, "Weapon");
			GameObject go = Instantiate (MyPrefabManager.GetObjectPrefabPath ("Weapon/MachineGun")) as GameObject;
			CurrentWeapon = go.GetComponent<WeaponBase> ();
			go.transform.parent = weaponTransform;
			go.transform.localPosition = Vector3.zero;
			
			CurrentWeapon.Init (this, WeaponType.MACHINEGUN);
		}
	}
	
	public override void OnCollisionEnter (Collision coll)
	{
		base.OnCollisionEnter (coll);		
	}

	/// <summary>
	/// Same death sequence as the bow enemy: the enemy fades and tilts away from the target, locks
	/// after 0.4 s, and is deleted after a further second.
	/// </summary>
	IEnumerator IEDie ()
	{
		TweenAlphaBody.enabled = true;
		CurrentWeapon.gameObject.SetActive (false);
		HpBar.gameObject.SetActive (false);
		CurrentAnimator.Stop ();
		AvatarSprite.SetSprite ("E_die");
		
		MyRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | 
								RigidbodyConstraints.FreezeRotationY |
								RigidbodyConstraints.FreezePositionZ;

		Hashtable rotateOption = iTween.Hash ("z", (MyTransform.position.x > TargetTransform.position.x) ? -80f : 80f,
												"easetype", iTween.EaseType.easeOutElastic,
												"time", 0.4f);
		iTween.RotateTo (gameObject, rotateOption);

		yield return new WaitForSeconds (0.2f);
		AvatarSprite.SetSprite ("E_die_2");
		rotateOption = iTween.Hash ("z", (MyTransform.position.x > TargetTransform.position.x) ? -90f : 90f,
										"easetype", iTween.EaseType.easeOutElastic,
										"time", 0.1f);
		iTween.RotateTo (gameObject, rotateOption);
		yield return new WaitForSeconds (0.2f);

		MyRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;

		yield return new WaitForSeconds (1);
		CharacterManager.Instance.DeleteEnemy (this);
	}
	
	
	
}
