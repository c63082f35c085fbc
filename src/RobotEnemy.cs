/*
 * Drives a heavy robot enemy. Init sets its stats and spawn spot, DoUpdate turns it toward its
 * target and moves it until it is within range, and Attack picks either a hammer strike up close
 * or a delayed laser shot farther out. Hits arrive through GetShootAtContact, which lowers
 * CurrentHp and redraws the health bar. Reaching zero sets CurrentActionType to DIED, and the
 * setter then calls Died, which runs IEDie to break the body apart and hand it to
 * CharacterManager. The setter ties each state change to its rigidbody constraints and chain
 * animation.
 */
using System.Collections;
using UnityEngine;

public class RobotEnemy : BaseEnemy
{
	/// <summary>
	/// The setter plays this animator as "Move" while running and stops it when idle or frozen, so
	/// it has to be found before the first state change.
	/// </summary>
	private tk2dSpriteAnimator chainAnimator;
	/// <summary>
	/// Spark object that stays hidden until IEDie switches it on for the death sequence.
	/// </summary>
	private GameObject electric;

	/// <summary>
	/// Close-range weapon used instead of the laser when the target is nearer than
	/// MinDistanceCanAttack. InitWeapon finds it once and resets it on later calls.
	/// </summary>
	private RobotHammer robotHamer;

	/// <summary>
	/// Init reads its localPosition as the rigidbody's centre of mass, so it must be set before
	/// Init runs.
	/// </summary>
	public Transform centerOfMass;
	/// <summary>
	/// Init fetches this prefab, and each laser shot places a clone under the laser weapon.
	/// </summary>
	private GameObject shootLaserEffect;

	public RobotEnemy()
	{
	}

	public override void Init(params object[] inputs)
	{
		base.Init(inputs);

		// Found before CurrentActionType is set below, because the setter plays or stops this
		// animator.
		this.chainAnimator = Utilizer.FindChildByName(this.MyTransform, "Chain").GetComponent<tk2dSpriteAnimator>();
		this.electric = Utilizer.FindChildByName(this.MyTransform, "Electric").gameObject;
		this.shootLaserEffect = MyPrefabManager.GetCommonPrefabPath("ShootLaserEffect") as GameObject;

        this.CurrentEnemyType = EnemyType.ROBOT_ENEMY;
		this.CurrentActionType = ActionType.RUN_FORWARD;
		// Stopping range chosen per enemy. For example, 30 means MoveByAI switches to IDLE at 30
		// units or less, and Attack does nothing beyond 30.
		this.DistanceToTarget = Random.Range(20f, 40f);
		this.MinTimeAttack = 2;
		this.MaxTimeAttack = 4;
		// First attack delay, between 2 and 4 seconds. Attack compares ElapsedTimeToNextShoot
		// against it.
		this.TimeToNextShoot = Random.Range(this.MinTimeAttack, this.MaxTimeAttack);
		this.Speed = 300f;
		this.OrgSpeed = this.Speed;
		this.CurrentHp = this.MaxHP = 220;
		this.Defence = 130;
		this.MinDistanceCanAttack = 15;
		this.Diffusion = false;
		this.Money = 50;

		// Spawns 75 units right of and 10 units above the camera's local position, keeping its own
		// z.
		this.transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 75,
												   GameManager.Instance.gameCamera.transform.localPosition.y + 10,
												   this.transform.localPosition.z);
		// inputs[0] must hold a boxed int. The unboxing cast throws for any other type, and the
		// index throws if inputs is empty.
		int distance = (int)inputs[0];
		this.Level = AppearanceEnemy.GetEnemyLevelByDistance(distance);
		this.MyRigidbody.centerOfMass = this.centerOfMass.localPosition;
		this.IsInited = true;
	}

	public override void Reset()
	{
		base.Reset();

		// Locks z position and x/y rotation but leaves z rotation free, so the body can tilt in
		// the plane.
		this.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX
			| RigidbodyConstraints.FreezeRotationY;
		this.rigidbody.drag = 10;

		this.AvatarSprite.SetSprite("robot_body");
	}

	public override void DoUpdate()
	{
		base.DoUpdate();

		// Faces the target through the sign of x scale: 1 when right of the target, -1 when left.
		// The health bar's x scale is kept at the same sign.
		if (this.MyTransform.position.x > this.TargetTransform.position.x) {
			this.MyTransform.localScale = new Vector3(1, this.MyTransform.localScale.y, this.MyTransform.localScale.z);

			if (HpBar.gameObject.activeSelf) {
				if (this.HpBar.localScale.x != 1) {
					this.HpBar.localScale = new Vector2(1, this.HpBar.localScale.y);
				}

				// While facing right, the bar's rotation is cleared to zero every frame.
				this.HpBar.eulerAngles = Vector3.zero;
			}
		} else {
			this.MyTransform.localScale = new Vector3(-1, this.MyTransform.localScale.y, this.MyTransform.localScale.z);

			if (HpBar.gameObject.activeSelf) {
				// On the first frame after turning left the bar still has scale 1, so it is
				// rotated by twice the body's angles. Later frames rotate it only by the change
				// since PreviousEulerAngles. Example: a body at z 10 gives a first turn of 20, and
				// a body then at 12 adds 2.
				if (this.HpBar.localScale.x == 1) {
					this.HpBar.Rotate(this.MyTransform.eulerAngles * 2);
				} else {
					this.HpBar.Rotate(this.MyTransform.eulerAngles - this.PreviousEulerAngles);
				}

				if (this.HpBar.localScale.x != -1) {
					this.HpBar.localScale = new Vector2(-1, this.HpBar.localScale.y);
				}

				this.PreviousEulerAngles = this.MyTransform.eulerAngles;
			}
		}

		// The action sound is requested every update, but only while the robot's screen x lies
		// strictly between 0 and Screen.width.
		Vector3 screenPoint = GameManager.Instance.gameCamera.WorldToScreenPoint(this.MyTransform.position);
		if (screenPoint.x > 0 && screenPoint.x < Screen.width) {
			AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.ROBOT_ENEMY, this.CurrentActionType);
		}

		switch (this.CurrentActionType) {
			case ActionType.IDLE:
			case ActionType.RUN_FORWARD:
			case ActionType.FREEZE:
				// Movement runs only when ForceFollowPlayer is set. Jumping and dead states do
				// nothing here.
				if (this.ForceFollowPlayer) {
					this.MoveByAI();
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

	public override void Attack()
	{
		base.Attack();

		// Beyond DistanceToTarget the shot timer does not advance either.
		if (Vector2.Distance(this.MyTransform.position, this.TargetTransform.position) > this.DistanceToTarget) {
			return;
		}

		// Once the timer passes the delay it restarts at 0. The hammer re-rolls the delay at once,
		// while the laser re-rolls it inside ShootLaser after its wind-up.
		if (this.ElapsedTimeToNextShoot > this.TimeToNextShoot) {
			this.ElapsedTimeToNextShoot = 0;
            if (Vector2.Distance(this.MyTransform.position, this.TargetTransform.position) < MinDistanceCanAttack)
            {
                robotHamer.Hit(this.TargetTransform.GetComponent<CharacterEntity>());
                this.TimeToNextShoot = Random.Range(this.MinTimeAttack, this.MaxTimeAttack);
            }
            else
            {
                StartCoroutine(ShootLaser());
            }
		} else {
			this.ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}

	IEnumerator ShootLaser()
	{
		// if character is actually died but function Attack has been called, no attack
		if (CurrentActionType == ActionType.DIED) {
			yield break;
		}

		// The aim point is captured before the wait, with y jittered by up to 2 either way and z
		// dropped to 0 through the Vector2 conversion. The shot therefore goes where the target
		// was.
		Vector3 playerPos = this.TargetTransform.position;
		playerPos = new Vector2(playerPos.x, Random.Range(playerPos.y - 2, playerPos.y + 2));

		GameObject effect = Instantiate(shootLaserEffect) as GameObject;
		effect.transform.parent = this.CurrentWeapon.transform;
		effect.transform.localPosition = Vector2.zero;
		effect.SetActive(true);

		// wait for content character move, like arm of character move
		yield return new WaitForSeconds(0.3f);
		// Checked again because the enemy can die during the 0.3 second wait.
		if (CurrentActionType == ActionType.DIED) {
			yield break;
		}
		this.CurrentWeapon.CreateBullet(playerPos);
		this.TimeToNextShoot = Random.Range(this.MinTimeAttack, this.MaxTimeAttack);
	}

	public override void Died()
	{
		base.Died();

		// Reached through the DIED case of the state setter. IEDie carries out the whole death
		// sequence.
		StartCoroutine(IEDie());
	}

	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact(damage, contactPoint);

		// Once dead, further hits change neither hp nor the bar, though the base call above still
		// runs.
		if (this.CurrentActionType == ActionType.DIED) {
			return;
		}

		this.CurrentHp -= damage;

		this.HpBar.gameObject.SetActive(true);
		// The x offset is CurrentHp / MaxHP - 1. It is 0 at full health and moves toward -1 as hp
		// falls; for example, 110 of 220 gives -0.5.
		this.HpBarContent.ClipRect = new Rect(this.CurrentHp / this.MaxHP - 1, 0, 1, 1);

		if (this.CurrentHp <= 0) {
			this.CurrentActionType = ActionType.DIED;
		}
	}

	public override ActionType CurrentActionType {
		get {
			return base.CurrentActionType;
		}
		set {
			// Setting the same state again does nothing, so Died is called only on the transition
			// into DIED.
			if (base.CurrentActionType != value) {
				base.CurrentActionType = value;
				switch (base.CurrentActionType) {
					case ActionType.IDLE:
					case ActionType.FREEZE:
						// Idle or frozen robots are pinned by freezing every axis.
						this.MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
						this.chainAnimator.Stop();
						break;
					case ActionType.RUN_FORWARD:
						this.MyRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
						this.chainAnimator.Play("Move");
						break;
					case ActionType.JUMP:
						break;
					case ActionType.DIED:
						this.Died();
						break;
					default:
						break;
				}
			}
		}
	}

	public override void MoveByAI()
	{
		base.MoveByAI();

		// Runs after base MoveByAI and switches to IDLE once within DistanceToTarget.
		if (this.CurrentDistanceToTarget <= this.DistanceToTarget) {
			this.CurrentActionType = ActionType.IDLE;
		}
	}

	public override void InitWeapon()
	{
		base.InitWeapon();

		// The laser under the "RobotLaser" child is looked up and initialised only once; later
		// calls keep it.
		if (this.CurrentWeapon == null) {
			this.CurrentWeapon = Utilizer.FindChildByName(this.MyTransform, "RobotLaser").GetComponent<WeaponBase>();
			this.CurrentWeapon.Init(this, WeaponType.ROBOT_LASER);
		}

		if (this.robotHamer == null) {
			this.robotHamer = Utilizer.FindChildByName(this.MyTransform, "RobotHammer").GetComponent<RobotHammer>();
			this.robotHamer.Init(this, WeaponType.ROBOT_HAMMER);
		} else {
			this.robotHamer.Reset();
		}
	}

	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
	}

	IEnumerator IEDie()
	{
		// turn on electric spark effect
		this.electric.SetActive(true);

		// change alpha material
		this.TweenAlphaBody.enabled = true;

		// remove hp bar
		this.HpBar.gameObject.SetActive(false);

		// remove chain
		Utilizer.FindChildByName(this.MyTransform, "Chain").gameObject.SetActive(false);

		// remove face
		Utilizer.FindChildByName(this.MyTransform, "Face").gameObject.SetActive(false);

		// remove hand
		Utilizer.FindChildByName(this.MyTransform, "Hand").gameObject.SetActive(false);

		this.CurrentAnimator.Play("Die");
		// X position is frozen so the wreck stays where it stopped while y can still drop.
		this.MyRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

		yield return new WaitForSeconds(1.5f);

		// turn off electric spark effect
		this.electric.SetActive(false);
		// Removal happens 1.5 seconds after the death sequence starts.
		CharacterManager.Instance.DeleteEnemy(this);
	}
}
