/*
 * A motorbike enemy that spawns ahead of the camera, drives back and forth past its target, and
 * shoots only toward the side it faces. DoUpdate decides when to turn, removes the enemy if it
 * falls too far, and calls MoveByAI in the moving states. Attack fires on a randomised timer.
 * Setting CurrentActionType triggers each state's side effects: TURNING hides the weapon and plays
 * "Turn", and TurnCompleteDelegate later restores RUN_FORWARD and the weapon. Death runs IEDie,
 * which detaches the rider avatar, animates it, and puts it back under the bike before removal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MotobikeEnemy : BaseEnemy {

	public GameObject wheels;
	public tk2dSprite enemyAvatar;

	/// <summary>
	/// True while the bike drives toward negative x. It also decides which side Attack shoots at
	/// and which way the rider tilts in IEDie.
	/// </summary>
	private bool rightToLeftDirection;
	/// <summary>
	/// Random per enemy in 7 to 15. DoUpdate applies it unevenly on the two sides of the target.
	/// </summary>
	private float DistanceToTurning;

	public Transform centerOfMass;

	public bool RightToLeftDirection {
		get {
			return this.rightToLeftDirection;
		}
	}

	public override void Init (params object[] inputs)
	{
		base.Init (inputs);
		this.CurrentEnemyType = EnemyType.MOTOBIKE_ENEMY;
		this.CurrentActionType = ActionType.RUN_FORWARD;
		this.DistanceToTarget = UnityEngine.Random.Range(20f, 35f);
		this.DistanceToTurning = UnityEngine.Random.Range(7f, 15f);
		this.MinTimeAttack = 0.5f;
		this.MaxTimeAttack = 1.5f;
		this.TimeToNextShoot = UnityEngine.Random.Range (MinTimeAttack, MaxTimeAttack);
		this.Speed = 960;
		this.CurrentHp = this.MaxHP = 150;
		this.Defence = 30;
		this.Diffusion = true;
		this.Money = 20;

		// Places the bike 75 units along x and 10 up from the game camera, keeping its own z.
		transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 75, GameManager.Instance.gameCamera.transform.localPosition.y + 10, transform.localPosition.z);

		// inputs[0] must be a boxed int; any other type throws on this unboxing cast.
		int currentDistance = (int)inputs[0];
		this.Level = AppearanceEnemy.GetEnemyLevelByDistance(currentDistance);

		this.rightToLeftDirection = true;

		// Takes the centre of mass from the centerOfMass child, so that field must be assigned
		// before Init runs.
		this.MyRigidbody.centerOfMass = this.centerOfMass.localPosition;

		this.IsInited = true;
	}
	
	public override void Reset ()
	{
		base.Reset ();
		this.rigidbody.constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY);
		this.rigidbody.drag = 10;
		// IEDie hides the wheels, so they are shown again here.
		this.wheels.SetActive(true);
	}

	public override void DoUpdate ()
	{
		base.DoUpdate ();

		// Turning has hysteresis. The bike flips to right-to-left only when it is more than twice
		// DistanceToTurning past the target, but flips back after a single DistanceToTurning
		// behind it. Example: with the target at x 0 and DistanceToTurning 10, it turns below x
		// -10 and above x 20, a 30-unit pass.
		if(this.MyTransform.position.x > this.TargetTransform.position.x + this.DistanceToTurning * 2)
		{
			if(this.rightToLeftDirection == false)
			{
				// The direction flag flips at once, while the TURNING setter hides the weapon
				// until the "Turn" clip completes.
				this.CurrentActionType = ActionType.TURNING;
				this.rightToLeftDirection = true;
			}
		}
		else if(this.MyTransform.position.x < this.TargetTransform.position.x - this.DistanceToTurning)
		{
			if(this.rightToLeftDirection == true)
			{
				this.CurrentActionType = ActionType.TURNING;
				this.rightToLeftDirection = false;
			}
		}

		Vector3 screenPoint = GameManager.Instance.gameCamera.WorldToScreenPoint(this.MyTransform.position);
		// The action sound is requested only while the bike's screen x lies inside the screen
		// width.
		if(screenPoint.x > 0 && screenPoint.x < Screen.width)
		{
			AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.MOTOBIKE_ENEMY, CurrentActionType);
		}

		// An enemy more than 10 units below its target counts as fallen. The avatar is put back
		// under the bike, as IEDie does, before DeleteEnemy.
		if(this.MyTransform.position.y < this.TargetTransform.position.y - 10)
		{
			this.enemyAvatar.transform.parent = this.MyTransform;
			this.enemyAvatar.transform.position = this.MyTransform.position;

			CharacterManager.Instance.DeleteEnemy(this);
		}

		// During TURNING, JUMP or DIED no velocity is set here, so the bike keeps whatever the
		// rigidbody already has.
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

		// Out of range, neither a shot nor any timer progress happens.
		if(Vector2.Distance(this.MyTransform.position, this.TargetTransform.position) > DistanceToTarget)
			return;

		//target in my direction
		if(this.rightToLeftDirection && this.MyTransform.position.x > this.TargetTransform.position.x
			|| this.rightToLeftDirection == false && this.MyTransform.position.x < this.TargetTransform.position.x)
		{
			// The weapon is inactive while turning and after death, which also pauses the shot
			// timer.
			if (this.CurrentWeapon.gameObject.activeSelf == true)
			{
				// The timer grows by one frame's delta per call. Past the interval it fires and
				// draws a new interval between 0.5 and 1.5 s.
				if(this.ElapsedTimeToNextShoot > this.TimeToNextShoot)
				{
					this.ElapsedTimeToNextShoot = 0;

					Vector3 playerPos = this.TargetTransform.position;
					// Aims at the target's x, with y jittered by up to 2 units either way.
					playerPos = new Vector2(playerPos.x, UnityEngine.Random.Range(playerPos.y - 2, playerPos.y + 2));
					this.CurrentWeapon.CreateBullet(playerPos);
					
					this.TimeToNextShoot = UnityEngine.Random.Range (MinTimeAttack, MaxTimeAttack);
				}
				else
				{
					this.ElapsedTimeToNextShoot += Time.deltaTime;
				}
			}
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

		if(!this.CurrentAnimator.IsPlaying("Turn")) //after motobike turning, enemy look forward but motion stay in last motion, it is bug!
		{
			this.CurrentAnimator.Play("Hit");
		}

		this.CurrentHp -= damage;
		this.HpBar.gameObject.SetActive(true);
		// Shifts the bar's clip rectangle left by the share of health lost. Example: 105 of 150 HP
		// gives x = 0.7 - 1 = -0.3.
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
				// The base value is stored before the switch, so Died already sees DIED, and
				// setting the same value again does nothing.
				base.CurrentActionType = value;
				
				switch (CurrentActionType) {
				case ActionType.IDLE:
				case ActionType.FREEZE:
					// IDLE and FREEZE lock every rigidbody axis, so a waiting bike stays put.
					MyRigidbody.constraints = (RigidbodyConstraints.FreezeAll);
					CurrentAnimator.Stop();
					if(AvatarSprite.spriteId != 1)
					{
						AvatarSprite.SetSprite(1);
					}
					break;
				case ActionType.RUN_FORWARD:
					MyRigidbody.constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY);
					CurrentAnimator.Play("Run");
					break;
				case ActionType.JUMP:
					break;
				case ActionType.TURNING:
					this.CurrentWeapon.gameObject.SetActive(false);
					this.CurrentAnimator.Play("Turn");
					// Replaces any earlier completion callback, so the end of "Turn" calls
					// TurnCompleteDelegate.
					this.CurrentAnimator.AnimationCompleted = TurnCompleteDelegate;
					break;
				case ActionType.DIED:
					Died();
					MyRigidbody.constraints = (RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation);
					break;
				}
			}
		}
	}
	
	public override void MoveByAI ()
	{
		if(this.CurrentActionType == ActionType.FREEZE)
			return;

		//If player jump over enemy;
		if(this.ForceStop)
		{
			// Forced to stop while heading left-to-right, the bike resumes right-to-left with no
			// TURNING animation.
			if(this.rightToLeftDirection == false)
			{
				this.ForceStop = false;
				this.Wait = false;
				this.rightToLeftDirection = true;
			}
			else
			{
				// Heading right-to-left, only the first forced stop widens the range and idles the
				// bike.
				if(this.Wait == false)
				{
					// While waiting, the attack range grows by MinDistanceToObstruction; the else
					// branch below takes the same amount back, so the two must stay paired.
					this.DistanceToTarget += this.MinDistanceToObstruction;
					this.Wait = true;
					this.CurrentActionType = ActionType.IDLE;
				}
			}
		}
		else
		{
			if(this.Wait == true)
			{
				this.DistanceToTarget -= this.MinDistanceToObstruction;
				this.Wait = false;
				this.CurrentActionType = ActionType.RUN_FORWARD;
			}
		}

		if(this.Wait == false)
		{
			//Move
			if(rightToLeftDirection)
			{
				// Horizontal speed is Speed times the fixed step, and the vertical velocity is
				// kept. Example: 960 × 0.02 gives 19.2 units per second with Unity's default step.
				this.MyRigidbody.velocity = new Vector3(-1, 0, 0) * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
				this.MyTransform.localScale = new Vector3(1F, this.MyTransform.localScale.y, this.MyTransform.localScale.z);
				
				if(this.HpBar.gameObject.activeSelf == true)
				{
					if(HpBar.localScale.x != 1)
					{
						this.HpBar.localScale = new Vector2(1, HpBar.localScale.y);
					}
					HpBar.eulerAngles = Vector3.zero;
				}
			}
			else
			{
				this.MyRigidbody.velocity = new Vector3(1, 0, 0) * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
				this.MyTransform.localScale = new Vector3(-1F, this.MyTransform.localScale.y, this.MyTransform.localScale.z);
				
				if(this.HpBar.gameObject.activeSelf == true)
				{
					// Right after a flip the bar still has scale 1 and turns by twice the body's
					// angles. Later frames add only the change since PreviousEulerAngles.
					if(HpBar.localScale.x == 1)
					{
						this.HpBar.Rotate(MyTransform.eulerAngles * 2, Space.World);
					}
					else
					{
						this.HpBar.Rotate(MyTransform.eulerAngles - PreviousEulerAngles, Space.World);
					}
					if(HpBar.localScale.x != -1)
					{
						this.HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
					}
					PreviousEulerAngles = MyTransform.eulerAngles;
				}
			}
			
			// Reasserted on every moving frame. The setter acts only when leaving another state,
			// such as IDLE.
			CurrentActionType = ActionType.RUN_FORWARD;
		}
	}
	
	public override void InitWeapon ()
	{
		base.InitWeapon ();
		
		// The weapon is an existing child named MOTOBIKE_PISTOL, found rather than created.
		this.CurrentWeapon = Utilizer.FindChildByName(MyTransform, "MOTOBIKE_PISTOL").GetComponent<WeaponBase>();
		this.CurrentWeapon.Init(this, WeaponType.MOTOBIKE_PISTOL);
	}


	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter (coll);
	}

	/// <summary>
	/// The death sequence lasts 1.9 s: 0.2 s of "Die", 0.2 s of tilted avatar, then 1.5 s before
	/// removal.
	/// </summary>
	IEnumerator IEDie()
	{
		this.TweenAlphaBody.enabled = true;
		this.CurrentWeapon.gameObject.SetActive(false);
		this.HpBar.gameObject.SetActive(false);
		Utilizer.FindChildByName(MyTransform, "Head").gameObject.SetActive(false);

		this.CurrentAnimator.Play("Die");

		yield return new WaitForSeconds(0.2f);

		this.enemyAvatar.gameObject.SetActive(true);
		// Reparenting to the bike's parent leaves the avatar in place while the bike moves on.
		this.enemyAvatar.transform.parent = this.MyTransform.parent;
		this.enemyAvatar.SetSprite("E_die");
		Hashtable rotateOption = iTween.Hash("z", rightToLeftDirection ? -80f : 80f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
		iTween.RotateTo(this.enemyAvatar.gameObject, rotateOption);

		yield return new WaitForSeconds(0.2f);

		this.enemyAvatar.SetSprite("E_die_2");
		rotateOption = iTween.Hash("z", rightToLeftDirection ? -90f : 90f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
		iTween.RotateTo(this.enemyAvatar.gameObject, rotateOption);
		wheels.SetActive(false);

		yield return new WaitForSeconds(1.5f);
		this.enemyAvatar.gameObject.SetActive(false);
		// The avatar returns under the bike before DeleteEnemy, matching the fall removal in
		// DoUpdate.
		this.enemyAvatar.transform.parent = this.MyTransform;
		this.enemyAvatar.transform.position = this.MyTransform.position;
		CharacterManager.Instance.DeleteEnemy(this);
	}

	void TurnCompleteDelegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// A turn that ends after death must not revive running or the weapon.
		if(this.CurrentActionType != ActionType.DIED)
		{
			this.CurrentActionType = ActionType.RUN_FORWARD;
			this.CurrentWeapon.gameObject.SetActive(true);
		}
	}
}
