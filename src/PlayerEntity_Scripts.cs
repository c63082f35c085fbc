/*
 * Player character that turns joystick or keyboard input into movement, jumps, rushes and shots.
 * DoUpdate reads input into movement each frame, and CommonMovementMethod then picks an action.
 * The CurrentActionType setter plays that action's sound and animation once per change.
 * InitListWeapon builds weapons from the saved profile, and Target fires the current one at a
 * released touch. GetShootAtContact and GetHit cut HP, update the HUD and the dying alert, and
 * call Died at zero. The rigidbody's drag doubles as the jump flag: it equals the drag field only
 * while a jump is in the air.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class PlayerEntity_Scripts : CharacterEntity
{
	/// <summary>
	/// At or below this HP, and above DYING_HP_LEVEL2, the dying alert pulses slowly (0.8).
	/// </summary>
	private const float DYING_HP_LEVEL1 = 30f;

	/// <summary>
	/// HP at or below this makes the dying alert pulse fast.
	/// </summary>
	private const float DYING_HP_LEVEL2 = 15f;

	private const float RUSH_ACCELERATOR = 2f;

	/// <summary>
	/// Holds one entry per profile slot, with null for empty slots, so an index here matches the
	/// HUD slot index.
	/// </summary>
	private ArrayList mWeaponList;

	private float mTimeRushStart;

	/// <summary>
	/// Marker moved to each shot's target and re-enabled there.
	/// </summary>
	public GameObject mTarget;

	public GameObject RushEffect;

	public GameObject ReloadWarningEffect;

	private bool isFeverTime = false;

	private Transform WeaponTransform;

	public bool IsFeverTime
	{
		get
		{
			return this.isFeverTime;
		}
		set
		{
			this.isFeverTime = value;
		}
	}

	public ArrayList WeaponList
	{
		get
		{
			return this.mWeaponList;
		}
		set
		{
			this.mWeaponList = value;
		}
	}

	/// <summary>
	/// The JumpDust lookup comes before base.Init. inputs[0] must be a boxed float, because the
	/// unboxing cast fails on an int.
	/// </summary>
	public override void Init(params object[] inputs)
	{
        this.JumpDust = CharacterManager.Instance.transform.FindChildByName("JumpDust").GetComponent<ParticleSystem>();
        this.JumpDust.gameObject.SetActive(false);
		base.Init(inputs);
		base.CurrentCharacterType = CharacterType.PLAYER;
		this.MaxHP = (float)inputs[0];
		this.CurrentHp = this.MaxHP;
		this.mWeaponList = new ArrayList();
		this.Speed = 1050f;
		this.OrgSpeed = this.Speed;
		this.Diffusion = true;
		this.WeaponTransform = base.transform.FindChildByName("Weapon");
        this.IsInited = true;
	}

	/// <summary>
	/// Upward velocity change applied at jump start.
	/// </summary>
	public float power = 95f;

	/// <summary>
	/// Rigidbody drag set for a jump. CommonMovementMethod compares the rigidbody's drag against it
	/// to tell whether a jump is airborne.
	/// </summary>
	public float drag = 5f;

    public override void DoUpdate()
    {
        base.DoUpdate();
        // A dead player gets no input. Died is called only if the action state is not already
        // DIED.
        if (this.CurrentHp <= 0f)
        {
            if (this.CurrentActionType != ActionType.DIED)
            {
                this.Died();
            }
            return;
        }
        if (!this.isRunAtStartGame)
        {
            if (this.mJoystick != null)
            {
                this.movement = new Vector3(this.mJoystick.position.x, this.mJoystick.position.y, 0f);
            }
            else
            {
                this.movement = new Vector3(0f, 0f, 0f);
            }
            // Keyboard keys override the joystick on their own axis only.
            if (UnityEngine.Input.GetKey(KeyCode.A))
            {
                this.movement.x = -1f;
            }
            else if (UnityEngine.Input.GetKey(KeyCode.D))
            {
                this.movement.x = 1f;
            }
            if (UnityEngine.Input.GetKey(KeyCode.W))
            {
                this.movement.y = 1f;
            }
            else if (UnityEngine.Input.GetKey(KeyCode.S))
            {
                this.movement.y = -1f;
            }
            this.CommonMovementMethod(this.movement);
        }
        else
        {
            this.MoveAtStartGame();
        }
        // Casts 9 units down from 8.5 above the player, ending 0.5 below the feet. Each MeshPiece
        // hit lifts the player 0.5, so two hits give 1.0 that frame.
        this.hitInfo = Physics.RaycastAll(new Vector3(base.transform.position.x, base.transform.position.y + 8.5f, base.transform.position.z), new Vector3(0f, -10f, 0f), 9f);
        for (int i = 0; i < this.hitInfo.Length; i++)
        {
            RaycastHit raycastHit = this.hitInfo[i];
            if (raycastHit.collider.name.Equals("MeshPiece"))
            {
                base.transform.position += new Vector3(0f, 0.5f, 0f);
            }
        }
        if (this.info != null)
        {
            // The label is a child of the player, so copying the player's Y flip into it cancels
            // the flip, for example 180 + 180 = 360, and the text stays unmirrored.
            this.info.localRotation = base.transform.localRotation;
        }
        // The longer a jump lasts, the harder the player drifts left each frame: 0.3 after 0.8 s,
        // 0.6 after 2 s, 1 after 3.5 s and 3 after 5 s.
        if (this.isJump)
        {
            this.jumpDuration += Time.deltaTime;
            if (this.jumpDuration > 5f)
            {
                this.MyTransform.position += Vector3.left * 3f;
            }
            else if (this.jumpDuration > 3.5f)
            {
                this.MyTransform.position += Vector3.left * 1f;
            }
            else if (this.jumpDuration > 2f)
            {
                this.MyTransform.position += Vector3.left * 0.6f;
            }
            else if (this.jumpDuration > 0.8f)
            {
                this.MyTransform.position += Vector3.left * 0.3f;
            }
        }
    }

    private void FixedUpdate()
    {
        // Inside 2.4 units of the touched oil, the player is pushed one unit left on every physics
        // step until ReleaseOil clears it.
        if (this.oilTransform != null && Vector2.Distance(this.MyTransform.position, this.oilTransform.position) < 2.4f)
        {
            this.MyTransform.position += Vector3.left;
        }
    }

    public void ReleaseOil()
    {
        this.oilTransform = null;
    }

	public override ActionType CurrentActionType
    {
        get
        {
            return base.CurrentActionType;
        }
        set
        {
            // Nothing happens when the same state is set again, so setting it every frame does not
            // restart sounds or animations.
            if (base.CurrentActionType != value)
            {
                base.CurrentActionType = value;
                AudioManager.Instance.PlayActionSound(this.CurrentCharacterType, EnemyType.PISTOL_ENEMY, base.CurrentActionType);
                switch (this.CurrentActionType)
                {
                    case ActionType.IDLE:
                        // The idle state does not cut off a reload warning animation that is
                        // playing.
                        if (!this.CurrentAnimator.IsPlaying("ReloadWarning"))
                        {
                            this.CurrentAnimator.Play("Idle");
                        }
                        break;
                    case ActionType.RUN_FORWARD:
                        this.CurrentAnimator.Play("Run");
                        break;
                    case ActionType.RUN_BACK:
                        this.CurrentAnimator.Play("RunBack");
                        break;
                    case ActionType.AVOID_UP:
                        this.CurrentAnimator.Play("AvoidUp");
                        break;
                    case ActionType.AVOID_DOWN:
                        this.CurrentAnimator.Play("AvoidDown");
                        break;
                    case ActionType.RUSH:
                        this.CurrentAnimator.Play("Rush");
                        break;
                    case ActionType.RELOAD_WARNING:
                        // The animation for this state is played by Target before it sets the
                        // state.
                        break;
                    case ActionType.JUMP_START:
                        this.CurrentAnimator.Play("JumpStart");
                        break;
                    case ActionType.JUMP_END:
                        this.JumpDust.Stop();
                        this.JumpDust.gameObject.SetActive(false);
                        // The dust is placed 2.3 below the player. It is turned off and on again
                        // so the effect restarts on each landing.
                        this.JumpDust.transform.localPosition = base.transform.localPosition + new Vector3(0, -2.3f, 0);
                        this.JumpDust.gameObject.SetActive(false);
                        this.JumpDust.gameObject.SetActive(true);
                        this.isJump = false;
                        this.jumpDuration = 0;

                        // Interpolation was turned off at jump start.
                        this.MyRigidbody.interpolation = RigidbodyInterpolation.Interpolate;

                        this.CurrentAnimator.Play("JumpEnd");
                        break;
                    case ActionType.DIED:
                        // Clears the hit callback so it cannot replace Die with Idle.
                        this.CurrentAnimator.AnimationCompleted = null;
                        this.CurrentAnimator.Play("Die");
                        break;
                }
            }
        }
    }

    private bool isRunAtStartGame = true;

    /// <summary>
    /// Returns false once the player is dead. An empty slot puts null into CurrentWeapon. Sounds
    /// and the switch animation go to the weapon that was current before.
    /// </summary>
    public virtual bool ChangeWeapon(int weaponIndex)
	{
		if (base.CurrentActionType == ActionType.DIED)
		{
			return false;
		}
		WeaponBase currentWeapon = this.CurrentWeapon;
		if (currentWeapon != null)
		{
			MasterAudio.StopAllSoundsOfTransform(currentWeapon.transform);
		}
		this.CurrentWeapon = (WeaponBase)this.mWeaponList[weaponIndex];
		if (currentWeapon != null)
		{
			currentWeapon.AnimationChangeWeapon();
		}
		return true;
	}

	public void InitListWeapon()
	{
		// Destroys the weapons built by the last call before rebuilding the list from the profile.
		for (int i = 0; i < this.mWeaponList.Count; i++)
		{
			if (this.mWeaponList[i] != null)
			{
				UnityEngine.Object.Destroy(((WeaponBase)this.mWeaponList[i]).gameObject);
			}
		}
		this.mWeaponList.Clear();
		for (int i = 0; i < SaveManager.MyProfile.ListActiveWeapon.Length; i++)
		{
			// A negative profile entry is an empty slot. It is kept as null so later slot indexes
			// stay aligned.
			if (SaveManager.MyProfile.ListActiveWeapon[i] < 0)
			{
				HUDManager.Instance.ChangeListWeapon(WeaponType.NONE, 0, 0, i);
				this.mWeaponList.Add(null);
			}
			else
			{
                // The prefab path is "Weapon/" followed by the WeaponType name.
                GameObject weaponObject = UnityEngine.Object.Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/" + ((WeaponType)SaveManager.MyProfile.ListActiveWeapon[i]).ToString())) as GameObject;
				// Each new weapon is made current for a moment so that Init and the HUD read its
				// values.
				this.CurrentWeapon = weaponObject.GetComponent<WeaponBase>();
				weaponObject.transform.parent = this.WeaponTransform;
				this.CurrentWeapon.Init(this, (WeaponType)SaveManager.MyProfile.ListActiveWeapon[i]);
				weaponObject.transform.localPosition = Vector3.zero;
				weaponObject.transform.localScale = Vector3.one;
				// Weapons start hidden until one is selected.
				weaponObject.SetActive(false);
				HUDManager.Instance.ChangeListWeapon((WeaponType)SaveManager.MyProfile.ListActiveWeapon[i], this.CurrentWeapon.Level, this.CurrentWeapon.BulletMax, i);
				this.mWeaponList.Add(this.CurrentWeapon);
			}
		}
		// After the loop, CurrentWeapon is the last weapon built, so ChangeWeapon treats it as the
		// previous weapon when it selects slot 0.
		this.ChangeWeapon(0);
        HUDManager.Instance.ChangeTimeScale(0.55f);
	}

	public void Target()
	{
		if (this.CurrentActionType == ActionType.DIED)
		{
			return;
		}
		Vector2 targetPosition = new Vector2();
		// Takes the first touch that ended this frame. With none, the point stays (0,0), the
		// screen's bottom-left corner.
		for (int i = 0; i < Input.touchCount; i++)
		{
			if (Input.GetTouch(i).phase == TouchPhase.Ended)
			{
				targetPosition = Input.GetTouch(i).position;
				break;
			}
		}
		targetPosition = GameManager.Instance.gameCamera.ScreenToWorldPoint(targetPosition);
		if (this.MyTransform.position.x > targetPosition.x)
		{
			this.TurnPlayer(false);
		}
		else
		{
			this.TurnPlayer(true);
		}
		// A busy or empty weapon does not fire. An empty weapon that is idle, not flying and not
		// already reloading shows the reload warning instead.
		if (this.CurrentWeapon.IsVibrating || this.CurrentWeapon.IsReloading || this.CurrentWeapon.BulletCurrent < 1)
		{
			if (this.CurrentWeapon.BulletCurrent < 1 && !this.CurrentWeapon.IsReloading && !this.CurrentWeapon.IsVibrating && !this.isFly)
			{
				if (this.CurrentActionType == ActionType.IDLE)
				{
					this.CurrentAnimator.StopAndResetFrame();
					this.CurrentAnimator.Play("ReloadWarning");
					this.CurrentActionType = ActionType.RELOAD_WARNING;
				}
				this.ReloadWarningEffect.SetActive(true);
			}
		}
		else
		{
			this.CurrentWeapon.CreateBullet(targetPosition);
			this.mTarget.transform.position = targetPosition;
			// Turning the marker off and on restarts it at the new point.
			this.mTarget.SetActive(false);
			this.mTarget.SetActive(true);
		}
	}

    public void Jump()
    {
    }

	public void Rush()
	{
		// Only sets a flag. CommonMovementMethod starts the rush on the next horizontal move.
		if (!this.isFly && !base.ForceStop)
		{
			this.isRush = true;
		}
	}

	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		base.GetShootAtContact(damage, contactPoint);
		// Only idle, rush and run states are cut off by a hit. Jump, avoid and dead states keep
		// their animation.
		if (this.CurrentActionType == ActionType.IDLE || this.CurrentActionType == ActionType.RUSH || this.CurrentActionType == ActionType.RUN_FORWARD || this.CurrentActionType == ActionType.RUN_BACK)
		{
			this.CurrentActionType = ActionType.IDLE;
			this.IsHit = true;
			// A contact more than 0.06 above the player's local y counts as a headshot.
			if (contactPoint.y - base.transform.localPosition.y > 0.06f)
			{
				this.CurrentAnimator.Play("Headshot");
			}
			else
			{
				this.CurrentAnimator.Play("Hit");
			}
			AudioManager.Instance.PlayEffectSound(SoundEffectType.PLAYER_HIT);
			this.CurrentAnimator.AnimationCompleted = this.HitCompleteDelegate;
		}
		if (!GameManager.Instance.IsDebug)
		{
			this.CurrentHp -= damage;
		}
		if (this.CurrentHp <= 0f)
		{
			this.Died();
			HUDManager.Instance.SetHpPlayerBar(0f, this.MaxHP);
			HUDManager.Instance.SetHpPlayerBar(0f, this.MaxHP);
		}
		else
		{
			HUDManager.Instance.SetHpPlayerBar(this.CurrentHp, this.MaxHP);
		}
		this.CheckDyingEffect();
	}

	public override void GetHit(float damage)
	{
		// Works like GetShootAtContact, but has no headshot check and does not force the IDLE
		// state.
		base.GetHit(damage);
		if (this.CurrentActionType == ActionType.IDLE || this.CurrentActionType == ActionType.RUSH || this.CurrentActionType == ActionType.RUN_FORWARD || this.CurrentActionType == ActionType.RUN_BACK)
		{
			this.IsHit = true;
			this.CurrentAnimator.Play("Hit");
			AudioManager.Instance.PlayEffectSound(SoundEffectType.PLAYER_HIT);
			this.CurrentAnimator.AnimationCompleted = this.HitCompleteDelegate;
		}
		if (!GameManager.Instance.IsDebug)
		{
			this.CurrentHp -= damage;
		}
		if (this.CurrentHp <= 0f)
		{
			this.Died();
		}
		else
		{
			HUDManager.Instance.SetHpPlayerBar(this.CurrentHp, this.MaxHP);
		}
		this.CheckDyingEffect();
	}

	public override void Died()
	{
		HUDManager.Instance.ClearHpBar();
        HUDManager.Instance.ChangeTimeScale(0.4f);
        // DIED is set before base.Died runs. The setter clears the hit callback and plays Die.
        this.CurrentActionType = ActionType.DIED;
		base.Died();
		this.CurrentWeapon.HandleWhenPlayerDied();

		// The distance reached becomes the saved score, and it is posted to Facebook only when
		// logged in.
		SaveManager.MyProfile.Score = GameManager.Instance.GetDistance();
        if (FB.IsLoggedIn)
        {
            FacebookManager.Instance.CallFBAPI(FacebookManager.TypeAction.CreateOrUpdateScore);
        }
	}

	private void CheckDyingEffect()
	{
		// Pulse speed by HP: 20 gives 0.8, 10 gives 0.3, and 0 or below pauses the alert at 0.5.
		if (this.CurrentHp <= 0f)
		{
			DyingAlert.Instance.PauseWithValue(0.5f);
		}
		else if (this.CurrentHp <= PlayerEntity_Scripts.DYING_HP_LEVEL2)
		{
			DyingAlert.Instance.StartTween(0.3f);
		}
		else if (this.CurrentHp <= PlayerEntity_Scripts.DYING_HP_LEVEL1)
		{
			DyingAlert.Instance.StartTween(0.8f);
		}
		else
		{
			DyingAlert.Instance.StopTween();
		}
	}

	public void RecoveryHp(int percentHp)
	{
		// A dead player is not healed.
		if (this.CurrentHp <= 0f)
		{
			return;
		}
		// Heals a percentage of MaxHP. For example, MaxHP 200 and percentHp 25 add 50.
		this.CurrentHp += this.MaxHP * percentHp / 100f;
		HUDManager.Instance.SetHpPlayerBarUp(this.CurrentHp, this.MaxHP);
		this.CheckDyingEffect();
	}

	private IEnumerator RushWait()
	{
		this.isRush = false;
		// Speed is doubled for 0.2 s and halved again at the end. isFly makes CommonMovementMethod
		// keep moving in the rush direction.
		this.Speed *= 2f;
		this.isFly = true;
		// The effect is moved under the player's parent so it stays in place while the player
		// dashes away, and it is reattached afterwards.
		this.RushEffect.transform.parent = base.transform.parent.transform;
		if (this.RushToRight)
		{
			this.RushEffect.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		}
		else
		{
			this.RushEffect.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		}
		this.RushEffect.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		this.RushEffect.transform.parent = base.transform;
		this.RushEffect.transform.localPosition = Vector3.zero;
		this.isFly = false;
		this.Speed /= 2f;
		yield break;
	}

    public void MoveAtStartGame()
    {
        // Moves right at fixedDeltaTime × Speed and keeps the vertical velocity. A 0.02 step and a
        // Speed of 1050 give 21 units per second.
        this.MyRigidbody.velocity =  Vector3.right  * Time.fixedDeltaTime * Speed +
                    Vector3.up * this.MyRigidbody.velocity.y;
		this.CurrentActionType = ActionType.RUN_FORWARD;
        // The automatic run ends once local x passes -20.
        if (base.transform.localPosition.x > -20)
        {
            isRunAtStartGame = false;
        }
	}


	private void CommonMovementMethod(Vector3 movement)
	{
        // During a jump, a rigidbody drag below the jump drag counts as landing.
        if (this.isJump && this.MyRigidbody.drag < this.drag)
        {
            this.CurrentActionType = ActionType.JUMP_END;
            return;
        }
        // Input is ignored until HitCompleteDelegate clears IsHit.
        if (this.IsHit)
		{
			return;
		}
		float moveThreshold = 0.2f;
		// A mostly upward stick (y > 0.3 with |x| < 0.7) starts a jump only when the player is
		// grounded and JumpStart is not already playing.
		if (movement.y > 0.3f && movement.x > -0.7f && movement.x < 0.7f && !this.isJump && this.MyRigidbody.drag < this.drag && !this.CurrentAnimator.IsPlaying("JumpStart"))
		{
            this.isJump = true;
			this.MyRigidbody.interpolation = RigidbodyInterpolation.None;
			// Both velocities are cleared so the jump height does not depend on earlier motion.
			this.MyRigidbody.velocity = Vector3.zero;
			this.MyRigidbody.angularVelocity = Vector3.zero;
			this.MyRigidbody.AddForce(Vector3.up * this.power, ForceMode.VelocityChange);
			this.MyRigidbody.drag = this.drag;
			this.CurrentActionType = ActionType.JUMP_START;
		}
        else if (this.MyRigidbody.drag != this.drag && !this.CurrentAnimator.IsPlaying("JumpEnd"))
		{
            if (movement.y < 0.3f || movement.x > 0.7f || movement.x < -0.7f)
			{
				// Moves right when stepping right past the threshold, or while a right rush is
				// flying.
				if ((!this.isFly && movement.x > moveThreshold && movement.y > -0.7f && !base.ForceStop) || (this.isFly && this.RushToRight && !base.ForceStop))
				{
					if (this.isRush)
					{
						this.RushToRight = true;
						base.StartCoroutine(this.RushWait());
					}
					this.MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
					// Forward or back depends on the side the weapon sits on, which shows the way
					// the player faces.
					if (base.transform.position.x < this.CurrentWeapon.transform.position.x || this.isRush)
					{
						if (this.isFly)
						{
							this.CurrentActionType = ActionType.RUSH;
							this.TurnPlayer(true);
						}
						else
						{
							this.CurrentActionType = ActionType.RUN_FORWARD;
						}
					}
					else
					{
						this.CurrentActionType = ActionType.RUN_BACK;
					}
					if (this.CurrentActionType == ActionType.RUN_FORWARD && this.isRush && this.isFly)
					{
						this.TurnPlayer(true);
						this.CurrentActionType = ActionType.RUN_BACK;
					}
				}
				else if ((!this.isFly && movement.x < -moveThreshold && movement.y > -0.7f) || (this.isFly && !this.RushToRight))
				{
					base.ForceStop = false;
					// Moving left is allowed only while the player is more than 15 px from the
					// screen's left edge. Otherwise the player idles, and NearestIdlePosition is
					// set to the point at screen x = 10.
					if (GameManager.Instance.gameCamera.WorldToScreenPoint(base.transform.position).x > 15f)
					{
						if (this.isRush)
						{
							this.RushToRight = false;
							base.StartCoroutine(this.RushWait());
						}
						this.MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
						if (base.transform.position.x > this.CurrentWeapon.transform.position.x || this.isRush)
						{
							if (this.isFly)
							{
								this.CurrentActionType = ActionType.RUSH;
								this.TurnPlayer(false);
							}
							else
							{
								this.CurrentActionType = ActionType.RUN_FORWARD;
							}
						}
						else
						{
							this.CurrentActionType = ActionType.RUN_BACK;
						}
						if (this.CurrentActionType == ActionType.RUN_FORWARD && this.isRush && this.isFly)
						{
							this.TurnPlayer(false);
							this.CurrentActionType = ActionType.RUN_BACK;
						}
					}
					else
					{
						this.NearestIdlePosition = GameManager.Instance.gameCamera.ScreenToWorldPoint(new Vector3(10f, GameManager.Instance.gameCamera.WorldToScreenPoint(base.transform.position).y, GameManager.Instance.gameCamera.WorldToScreenPoint(base.transform.position).z));
						this.CurrentActionType = ActionType.IDLE;
					}
				}
				else if (movement.y < -moveThreshold)
				{
					this.CurrentActionType = ActionType.AVOID_DOWN;
				}
				else if (movement.y > moveThreshold)
				{
					// An upward stick changes the state only to come out of AVOID_DOWN.
					if (this.CurrentActionType == ActionType.AVOID_DOWN)
					{
						this.CurrentActionType = ActionType.AVOID_UP;
					}
				}
				else
				{
					this.CurrentActionType = ActionType.IDLE;
				}
			}
		}
	}

	/// <summary>
	/// Faces the player by turning it 0 or 180 degrees on Y. The weapon keeps only its aim angle on
	/// Z.
	/// </summary>
	private void TurnPlayer(bool isRight)
	{
		if (isRight)
		{
			base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			this.CurrentWeapon.transform.localEulerAngles = new Vector3(0f, 0f, this.CurrentWeapon.transform.localEulerAngles.z);
		}
		else
		{
			base.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			this.CurrentWeapon.transform.localEulerAngles = new Vector3(0f, 0f, this.CurrentWeapon.transform.localEulerAngles.z);
		}
	}

	public void ReloadManual()
	{
		// The slot is taken from the HUD's selection, not from CurrentWeapon. A full weapon, or
		// one already reloading, is skipped.
		if (((WeaponBase)this.WeaponList[HUDManager.Instance.mCurrentWeapon]).BulletCurrent >= ((WeaponBase)this.WeaponList[HUDManager.Instance.mCurrentWeapon]).BulletMax || ((WeaponBase)this.WeaponList[HUDManager.Instance.mCurrentWeapon]).IsReloading)
		{
			return;
		}
		((WeaponBase)this.WeaponList[HUDManager.Instance.mCurrentWeapon]).IsReloading = true;
		int gunID = HUDManager.Instance.mCurrentWeapon;
		// mReloadList stops a slot from being reloaded twice at once.
		if (!HUDManager.Instance.mReloadList.Contains(gunID))
		{
			HUDManager.Instance.SetBulletCurrent(0);
			HUDManager.Instance.mReloadList.Add(gunID);
		}
		else
		{
			return;
		}
		if (HUDManager.Instance.ReloadWarning[gunID].activeSelf)
		{
			HUDManager.Instance.ReloadWarning[gunID].SetActive(false);
		}
		this.CurrentWeapon.ReloadAnimation();
		float reloadTime = ((WeaponBase)this.WeaponList[HUDManager.Instance.mCurrentWeapon]).ReloadTime;
		// The gauge drains over reloadTime × its fill, so a 2 s reload at 0.5 fill takes 1 s.
		// BulletReset runs when it finishes.
		HOTween.To(HUDManager.Instance.Gun[gunID], reloadTime * HUDManager.Instance.Gun[gunID].fillAmount, new TweenParms().Prop("fillAmount", 0).OnComplete(delegate()
		{
			HUDManager.Instance.BulletReset(gunID);
		}));
	}

	private void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// The callback clears itself, so it runs once per hit.
		this.CurrentAnimator.AnimationCompleted = null;
		this.CurrentAnimator.Play("Idle");
		this.IsHit = false;
	}

	private Transform info;

	/// <summary>
	/// The label is shown 8 units above the player. It fades after 2 s and is destroyed when the
	/// fade finishes. Fever time ends after 10 s.
	/// </summary>
	public void ShowNewScore(Transform infoNewScore)
	{
		this.IsFeverTime = true;
		this.info = infoNewScore;
		this.info.parent = base.transform;
		this.info.position = new Vector3(base.transform.position.x, base.transform.position.y + 8f, this.info.position.z);
		base.Invoke("FinishNewScoreEffect", 2f);
		base.Invoke("FinishFeverTime", 10f);
	}

	private void FinishNewScoreEffect()
	{
		TweenAlpha avatarFade = info.FindChildByName("Avatar").GetComponent<TweenAlpha>();
		avatarFade.AddOnFinished(new EventDelegate.Callback(DestroyNewScore));
		avatarFade.enabled = true;
	}

	private void FinishFeverTime()
	{
		this.IsFeverTime = false;
	}

	private void DestroyNewScore()
	{
		UnityEngine.Object.Destroy(this.info.gameObject);
	}

	private RaycastHit[] hitInfo;

	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		// Touching a collider named "Oil" knocks the player left at 5 units per second. It also
		// sets the oil that FixedUpdate keeps pushing away from.
		if (collision.transform.name.Equals("Oil"))
		{
			this.MyRigidbody.velocity = Vector3.left * 5f;
			this.oilTransform = collision.transform;
		}
	}

	private Vector3 movement;

	public UIJoystick mJoystick;

    private ParticleSystem JumpDust;

	private bool RushToRight;

	private bool isRush;

	private bool isFly;

	private Transform oilTransform;

	private bool isJump = false;

	private float jumpDuration = 0;
	
    private float currentDistanceToOil = 0;
}
