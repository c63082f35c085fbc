/*
 * Drives a shield-carrying enemy that closes in, blocks shots with a separate shield pool, and
 * switches to a random gun once the shield breaks. While hpShield is above zero, GetShootAtContact
 * only drains the shield and shows a spark. The hit that takes it to zero or below hides the
 * shield, calls InitSecondWeapon, lowers Defence and swaps the active collider. After that, hits
 * go through the base class and reduce CurrentHp, and reaching zero sets CurrentActionType to
 * DIED, whose setter calls Died and then IEDie. Attack uses the shield only within 4 units, but a
 * gun fires anywhere within DistanceToTarget.
 */
using System.Collections;
using UnityEngine;

// SHIELD
public class ShieldEnemy : BaseEnemy
{
	/// <summary>
	/// Shield pool, set to 100 in Init and lowered only in GetShootAtContact. Zero or below means
	/// the shield is broken.
	/// </summary>
	private float hpShield;
	/// <summary>
	/// Enabled while the shield stands; bodyCollider replaces it when the shield breaks.
	/// </summary>
	public BoxCollider bodyAndHeadCollider;
	public BoxCollider bodyCollider;

	/// <summary>
	/// Kept for reuse across resets. CurrentWeapon points to it until the shield breaks.
	/// </summary>
	private WeaponBase shield;

	public ShieldEnemy()
	{
	}

	public override void Init(params object[] inputs)
	{
		base.Init(inputs);

		// Reset on every Init, so a reused enemy starts again with the shield-time collider.
		this.bodyAndHeadCollider.enabled = true;
		this.bodyCollider.enabled = false;

		this.CurrentEnemyType = EnemyType.SHIELD_ENEMY;
		this.CurrentActionType = ActionType.RUN_FORWARD;
		// Short stopping range of 15 to 19, so this enemy idles close to the target.
		this.DistanceToTarget = Random.Range(15f, 19f);
		this.MinTimeAttack = 1;
		this.MaxTimeAttack = 3;
		this.TimeToNextShoot = Random.Range(this.MinTimeAttack, this.MaxTimeAttack);
		this.Speed = 800f;
		this.OrgSpeed = this.Speed;
		this.hpShield = 100;
		this.CurrentHp = this.MaxHP = 95;
		this.Defence = 30;
		this.Money = 20;

		this.transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85,
												   GameManager.Instance.gameCamera.transform.localPosition.y + 10,
												   this.transform.localPosition.z);

		int distance = (int)inputs[0];
		this.Level = AppearanceEnemy.GetEnemyLevelByDistance(distance);
		this.IsInited = true;
	}

	public override void Reset()
	{
		base.Reset();
		this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		this.rigidbody.drag = 10;
	}

	public override void DoUpdate()
	{
		base.DoUpdate();

		// Without ForceFollowPlayer it neither turns nor moves.
		if (!this.ForceFollowPlayer) {
			return;
		}

		if (this.MyTransform.position.x > this.TargetTransform.position.x) {
			this.MyTransform.localScale = new Vector3(1, this.MyTransform.localScale.y, this.MyTransform.localScale.z);

			if (HpBar.gameObject.activeSelf) {
				if (this.HpBar.localScale.x != 1) {
					this.HpBar.localScale = new Vector2(1, this.HpBar.localScale.y);
				}
			}
		} else {
			this.MyTransform.localScale = new Vector3(-1, this.MyTransform.localScale.y, this.MyTransform.localScale.z);

			if (HpBar.gameObject.activeSelf) {
				if (this.HpBar.localScale.x != -1) {
					this.HpBar.localScale = new Vector2(-1, this.HpBar.localScale.y);
				}
			}
		}
		
		switch (this.CurrentActionType) {
			case ActionType.IDLE:
			case ActionType.RUN_FORWARD:
			case ActionType.FREEZE:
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

		var distance = Vector2.Distance(this.MyTransform.position, this.TargetTransform.position);
        if (distance > this.DistanceToTarget)
        {
            return;
        }

		// The shield attacks only within 4 units, while a gun attacks anywhere within
		// DistanceToTarget. Outside those limits the shot timer is paused.
		if ((this.CurrentWeapon.CurrentWeaponType == WeaponType.SHIELD && distance < 4)
			|| this.CurrentWeapon.CurrentWeaponType != WeaponType.SHIELD
		) {

			if (this.ElapsedTimeToNextShoot > this.TimeToNextShoot) {
				this.ElapsedTimeToNextShoot = 0;

				Vector3 playerPos = this.TargetTransform.position;
				playerPos = new Vector2(playerPos.x, Random.Range(playerPos.y - 2, playerPos.y + 2));
				this.CurrentWeapon.CreateBullet(playerPos);
				this.TimeToNextShoot = Random.Range(this.MinTimeAttack, this.MaxTimeAttack);
			} else {
				this.ElapsedTimeToNextShoot += Time.deltaTime;
			}
		}
	}

	public override void Died()
	{
		base.Died();

		// Drag, set to 10 in Reset, is cleared so the dying body is not slowed.
		if (this.MyRigidbody.drag != 0) {
			this.MyRigidbody.drag = 0;
		}

		// Unity's object test skips this when the weapon is missing or destroyed.
		if (this.CurrentWeapon) {
			this.CurrentWeapon.gameObject.SetActive(false);
		}

		this.HpBar.gameObject.SetActive(false);
		this.CurrentAnimator.Stop();

		StartCoroutine(IEDie());
	}

	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		// Dead enemies ignore hits before the base call runs.
		if (this.CurrentActionType == ActionType.DIED) {
			return;
		}

		// Damage reaches hp only once hpShield is used up; the hit that uses it up breaks the
		// shield below.
		if (this.hpShield <= 0) {
			base.GetShootAtContact(damage, contactPoint);

			// This method lowers hp only while the enemy is idle or running. In other states a hit
			// after the shield is gone changes nothing here.
			if (this.CurrentActionType == ActionType.IDLE
			        || this.CurrentActionType == ActionType.RUN_FORWARD
			        || this.CurrentActionType == ActionType.RUN_BACK
			) {
				this.IsHit = true;
				this.CurrentActionType = ActionType.IDLE;

				if (contactPoint.y - this.MyTransform.localPosition.y > 0.06f) {
					this.CurrentAnimator.Play("Headshot");
				} else {
					this.CurrentAnimator.Play("Hit");
				}

				this.CurrentHp -= damage;

				this.HpBar.gameObject.SetActive(true);
				// Example: 57 of 95 hp gives an offset of 0.6 - 1 = -0.4.
				this.HpBarContent.ClipRect = new Rect(this.CurrentHp / this.MaxHP - 1, 0, 1, 1);

				if (this.CurrentHp <= 0) {
					this.CurrentActionType = ActionType.DIED;
				}

				this.CurrentAnimator.AnimationCompleted = this.HitCompleteDelegate;
			}

		} else {
			// Overflow is dropped: a shield at 10 hit for 25 ends at -15, and CurrentHp is
			// unchanged.
			this.hpShield -= damage;

			// The spark sits 1.5 units in front of the weapon on the side facing the target, at
			// the contact height.
			GameObject effect = Instantiate(ShootToSteelEffect) as GameObject;
			effect.transform.parent = this.MyTransform;

			if (this.MyTransform.position.x > this.TargetTransform.position.x) {
                // from right to left
				effect.transform.position = new Vector2(this.CurrentWeapon.transform.position.x - 1.5f, contactPoint.y);
			} else {
                // from left to right
				effect.transform.position = new Vector2(this.CurrentWeapon.transform.position.x + 1.5f, contactPoint.y);
			}

			effect.SetActive(true);
			effect.GetComponent<ParticleSystem>().Play();

			AudioManager.Instance.PlayBulletSound();

			// The hit clip plays only when idle, and no completion delegate is attached here.
			if (this.CurrentActionType == ActionType.IDLE) {

				this.CurrentAnimator.Play("Hit");
			}

			// The weapon-type check makes the break happen once, because after InitSecondWeapon
			// CurrentWeapon is no longer the shield.
			if (this.hpShield <= 0 && this.CurrentWeapon.CurrentWeaponType == WeaponType.SHIELD) {
				this.shield.gameObject.SetActive(false);
				this.InitSecondWeapon();
				// Defence drops from 30 to 10, and hits now meet bodyCollider instead.
				this.Defence = 10;
				this.bodyAndHeadCollider.enabled = false;
				this.bodyCollider.enabled = true;
			}
		}
	}

	public override ActionType CurrentActionType {
		get {
			return base.CurrentActionType;
		}
		set {
			if (base.CurrentActionType != value) {
				base.CurrentActionType = value;
				switch (base.CurrentActionType) {
					case ActionType.IDLE:
					case ActionType.FREEZE:
						this.CurrentAnimator.Stop();
						// The idle sprite depends on ForceFollowPlayer and is set only when it
						// differs from the current one.
						if (this.ForceFollowPlayer) {
							if (this.AvatarSprite.spriteId != 7) {
								this.AvatarSprite.SetSprite(7);
							}
						} else {
							if (this.AvatarSprite.spriteId != 20) {
								this.AvatarSprite.SetSprite(20);
							}
						}

						break;
					case ActionType.RUN_FORWARD:
						this.CurrentAnimator.Play("Run");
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
		// The shield is created once under the "Weapon" child. Later calls reactivate it and point
		// CurrentWeapon back at it, so a reused enemy starts shielded again, with Init setting
		// hpShield back to 100.
		if (this.shield == null) {
			Transform weapon = Utilizer.FindChildByName(this.MyTransform, "Weapon");
			var weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/SHIELD")) as GameObject;
			this.shield = weaponObject.GetComponent<WeaponBase>();
			weaponObject.transform.parent = weapon;
			weaponObject.transform.localPosition = Vector3.zero;
			this.shield.Init(this, WeaponType.SHIELD);
		}

		if (!this.shield.gameObject.activeSelf) {
			this.shield.gameObject.SetActive(true);
		}

		this.CurrentWeapon = this.shield;
	}

	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
	}

	IEnumerator IEDie()
	{
		this.TweenAlphaBody.enabled = true;

		this.HpBar.gameObject.SetActive(false);

		this.AvatarSprite.SetSprite("E_die");

		// Z rotation is left free so the iTween rotations can tip the body: first to ±80 degrees
		// over 0.4 seconds, then 0.2 seconds later to ±90 over 0.1 seconds.
		this.MyRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

		Hashtable rotateOption = iTween.Hash(
							"z", this.MyTransform.position.x > this.TargetTransform.position.x ? -80f : 80f,
							"easetype", iTween.EaseType.easeOutElastic,
							"time", 0.4f
						);

		iTween.RotateTo(this.gameObject, rotateOption);

		yield return new WaitForSeconds(0.2f);

		this.AvatarSprite.SetSprite("E_die_2");
		rotateOption = iTween.Hash(
								"z", this.MyTransform.position.x > this.TargetTransform.position.x ? -90f : 90f,
								"easetype", iTween.EaseType.easeOutElastic,
								"time", 0.1f
							);

		iTween.RotateTo(this.gameObject, rotateOption);

		yield return new WaitForSeconds(0.2f);

		// Everything freezes 0.4 seconds into the sequence; deletion follows one second later.
		this.MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;

		yield return new WaitForSeconds(1f);

		// destroy
		CharacterManager.Instance.DeleteEnemy(this);
	}

	/// <summary>
	/// Shortens the attack delay to 0.5 to 2 seconds, so a gun fires more often than the shield did
	/// at 1 to 3 seconds.
	/// </summary>
	private void InitSecondWeapon()
	{
		this.MinTimeAttack = 0.5f;
		this.MaxTimeAttack = 2f;

		Transform weapon = Utilizer.FindChildByName(this.MyTransform, "Weapon");
		GameObject weaponObject;

		// The integer Random.Range excludes its maximum, so rand is 0, 1 or 2 with equal chance:
		// pistol, machine gun or shotgun.
		int rand = Random.Range(0, 3);
		switch (rand) {
			case 0:
				weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/Pistol")) as GameObject;
				// Each choice clones a new gun under the "Weapon" child at its origin and makes it
				// CurrentWeapon before initialising it.
				this.CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
				weaponObject.transform.parent = weapon;
				weaponObject.transform.localPosition = Vector2.zero;
				this.CurrentWeapon.Init(this, WeaponType.PISTOL);
				break;
			case 1:
                weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/MachineGun")) as GameObject;
				this.CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
				weaponObject.transform.parent = weapon;
				weaponObject.transform.localPosition = Vector2.zero;
				this.CurrentWeapon.Init(this, WeaponType.MACHINEGUN);
				break;
			case 2:
				weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/ShotGun")) as GameObject;
				this.CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
				weaponObject.transform.parent = weapon;
				weaponObject.transform.localPosition = Vector2.zero;
				this.CurrentWeapon.Init(this, WeaponType.SHOTGUN);
				break;
			default:
				weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/Pistol")) as GameObject;
				this.CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
				weaponObject.transform.parent = weapon;
				weaponObject.transform.localPosition = Vector2.zero;
				this.CurrentWeapon.Init(this, WeaponType.PISTOL);
				break;
		}

		this.CurrentWeapon.ChangeWeapon();
	}
}
