/*
 * Drives a rocket-firing enemy that holds a band of distance from its target. It stands idle
 * inside the band and runs back when the target comes closer than DistanceForEscape. DoUpdate
 * turns it toward the target and calls MoveByAI, which picks RUN_BACK or IDLE. The
 * CurrentActionType setter maps each state to an animation and routes DIED to Died. Attack fires a
 * rocket on a random timer, GetShootAtContact plays hit animations and lowers hp, and IEDie tips
 * the body over with two iTween rotations before removing it through CharacterManager.
 */
using System.Collections;
using UnityEngine;

public class RocketEnemy : BaseEnemy
{
	public RocketEnemy()
	{
	}

	public override void Init(params object[] inputs)
	{
		base.Init(inputs);

		this.CurrentEnemyType = EnemyType.ROCKET_ENEMY;
		this.CurrentActionType = ActionType.RUN_FORWARD;
		// Sets the band: a DistanceToTarget of 40 gives a DistanceForEscape of 30. Below 30 it
		// runs back, from 30 to 40 it idles, and above 40 this class changes no state.
		this.DistanceToTarget = Random.Range(35f, 50f);
		this.DistanceForEscape = this.DistanceToTarget - 10;
		this.MinTimeAttack = 1.5f;
		this.MaxTimeAttack = 3.5f;
		// First shot comes after 1.5 to 3.5 seconds.
		this.TimeToNextShoot = Random.Range(this.MinTimeAttack, this.MaxTimeAttack);
		this.Speed = 550f;
		this.OrgSpeed = this.Speed;
		this.CurrentHp = this.MaxHP = 95;
		this.Defence = 10;
		this.Diffusion = true;
		this.Money = 20;

		// Spawns 85 units right of and 10 units above the camera's local position.
		this.transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85,
												   GameManager.Instance.gameCamera.transform.localPosition.y + 10,
												   this.transform.localPosition.z);

		// inputs[0] must be a boxed int, or the unboxing cast throws.
		int distance = (int)inputs[0];
		this.Level = AppearanceEnemy.GetEnemyLevelByDistance(distance);
		this.IsInited = true;
	}

	public override void Reset()
	{
		base.Reset();

		// All rotation and z position are frozen, so the rocket stays upright while moving.
		this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		this.rigidbody.drag = 10;
	}

	public override void DoUpdate()
	{
		base.DoUpdate();

		// Faces the target through the sign of x scale, and the bar's scale follows. No rotation
		// correction is needed because rotation is frozen.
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
			// RUN_BACK also drives MoveByAI, so the retreat keeps updating velocity and can end in
			// IDLE.
			case ActionType.RUN_BACK:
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

		// Outside DistanceToTarget the shot timer is paused.
		if (Vector2.Distance(this.MyTransform.position, this.TargetTransform.position) > this.DistanceToTarget) {
			return;
		}
			
		if (this.ElapsedTimeToNextShoot > this.TimeToNextShoot) {
			this.ElapsedTimeToNextShoot = 0;

			// Aims at the target with y jittered by up to 2 either way. z becomes 0 through the
			// Vector2 conversion.
			Vector3 playerPos = this.TargetTransform.position;
			playerPos = new Vector2(playerPos.x, Random.Range(playerPos.y - 2, playerPos.y + 2));
			this.CurrentWeapon.CreateBullet(playerPos);
			this.TimeToNextShoot = Random.Range(this.MinTimeAttack, this.MaxTimeAttack);
		} else {
			this.ElapsedTimeToNextShoot += Time.deltaTime;
		}
	}

	public override void Died()
	{
		base.Died();

		StartCoroutine(IEDie());
	}

	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact(damage, contactPoint);

		if (this.CurrentActionType == ActionType.DIED) {
			return;
		}

		// Only standing or running rockets react with a hit animation. Frozen or jumping ones
		// still lose hp below.
		if (this.CurrentActionType == ActionType.IDLE
			|| this.CurrentActionType == ActionType.RUN_FORWARD
			|| this.CurrentActionType == ActionType.RUN_BACK
		) {
			this.IsHit = true;
			// Switching to IDLE first stops the run animation through the setter. The chosen hit
			// clip then plays, and HitCompleteDelegate is attached to its end.
			this.CurrentActionType = ActionType.IDLE;

			// A contact more than 0.06 above localPosition y counts as a head shot.
			if (contactPoint.y - this.MyTransform.localPosition.y > 0.06f) {
				this.CurrentAnimator.Play("Headshot");
			} else {
				this.CurrentAnimator.Play("Hit");
			}

			this.CurrentAnimator.AnimationCompleted = this.HitCompleteDelegate;
		}

		this.CurrentHp -= damage;

		this.HpBar.gameObject.SetActive(true);
		// Example: 19 damage from a full 95 leaves 76, giving an offset of 0.8 - 1 = -0.2.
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
			if (base.CurrentActionType != value) {
				base.CurrentActionType = value;
				switch (base.CurrentActionType) {
					case ActionType.IDLE:
					case ActionType.FREEZE:
						this.CurrentAnimator.Stop();
						// The sprite is set only when it is not already the current one.
						if (this.AvatarSprite.spriteId != 7) {
							this.AvatarSprite.SetSprite(7);
						}

						break;
					case ActionType.RUN_FORWARD:
						this.CurrentAnimator.Play("Run");
						break;
					case ActionType.RUN_BACK:
						this.CurrentAnimator.Play("RunBack");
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

		// The retreat pushes x away from the target at Speed × fixedDeltaTime while keeping the
		// current vertical velocity. For example, 550 × 0.02 gives 11 units per second.
		if (this.CurrentDistanceToTarget < this.DistanceForEscape) {
			if (this.MyTransform.position.x > this.TargetTransform.position.x) {
				this.MyRigidbody.velocity = new Vector3(1, 0, 0) * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
			} else {
				this.MyRigidbody.velocity = new Vector3(-1, 0, 0) * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
			}

			this.CurrentActionType = ActionType.RUN_BACK;
		} else if (this.CurrentDistanceToTarget >= this.DistanceForEscape && this.CurrentDistanceToTarget <= this.DistanceToTarget) {
			this.CurrentActionType = ActionType.IDLE;
		}
	}

	public override void InitWeapon()
	{
		// The rocket prefab is cloned once under the "Weapon" child at its origin; later calls
		// keep the existing one.
		if (this.CurrentWeapon == null) {
			Transform weapon = Utilizer.FindChildByName(this.MyTransform, "Weapon");
			var weaponObject = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/Rocket")) as GameObject;
			this.CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
			weaponObject.transform.parent = weapon;
			weaponObject.transform.localPosition = Vector3.zero;
			this.CurrentWeapon.Init(this, WeaponType.ROCKET);
		}
	}

	public override void OnCollisionEnter(Collision coll)
	{
		base.OnCollisionEnter(coll);
	}

	IEnumerator IEDie()
	{
		this.TweenAlphaBody.enabled = true;
		this.CurrentWeapon.gameObject.SetActive(false);
		this.HpBar.gameObject.SetActive(false);
		this.CurrentAnimator.Stop();
		this.AvatarSprite.SetSprite("E_die");

		// Z rotation is left free so the iTween rotations below can tip the body.
		this.MyRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;

		// Tips to -80 degrees when right of the target and to 80 when left, over 0.4 seconds with
		// an elastic ease.
		Hashtable rotateOption = iTween.Hash(
							"z", this.MyTransform.position.x > this.TargetTransform.position.x ? -80f : 80f,
							"easetype", iTween.EaseType.easeOutElastic,
							"time", 0.4f
						);

		iTween.RotateTo(this.gameObject, rotateOption);

		yield return new WaitForSeconds(0.2f);

		this.AvatarSprite.SetSprite("E_die_2");
		// 0.2 seconds later, a 0.1 second tween to ±90 completes the fall with the second death
		// sprite.
		rotateOption = iTween.Hash(
								"z", this.MyTransform.position.x > this.TargetTransform.position.x ? -90f : 90f,
								"easetype", iTween.EaseType.easeOutElastic,
								"time", 0.1f
							);

		iTween.RotateTo(this.gameObject, rotateOption);

		yield return new WaitForSeconds(0.2f);

		// Everything freezes 0.4 seconds into the sequence, and the enemy is deleted one second
		// after that.
		this.MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;

		yield return new WaitForSeconds(1f);

		CharacterManager.Instance.DeleteEnemy(this);
	}
}
