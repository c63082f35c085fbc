/*
 * Drives a long-range enemy that keeps its distance. It walks in until it is within
 * DistanceToTarget, stands still between DistanceForEscape and that range, and runs away once the
 * target is closer than DistanceForEscape. DoUpdate turns it toward the target and, when
 * ForceFollowPlayer is set, runs MoveByAI in the idle, freeze, run and run-back states. Attack
 * shoots on a random timer while the target is in range. Every state goes through the
 * CurrentActionType setter, which chooses the animation; DIED leads to Died and the IEDie
 * coroutine, which plays the fall and removes the enemy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// @class: SniperEnemy 
/// </summary>
public class SniperEnemy : BaseEnemy
{
    #region PUBLIC METHODS
    #region OVERRIDE METHODS
    public override void Init(params object[] inputs)
    {
        base.Init(inputs);

        CurrentEnemyType = EnemyType.SNIPER_ENEMY;
        CurrentActionType = ActionType.RUN_FORWARD;
        // Range is rolled between 35 and 50 per spawn, and the escape distance sits 10 below it.
        // For example, 42 gives 32, so the enemy stands still only between 32 and 42.
        DistanceToTarget = UnityEngine.Random.Range(35f, 50f);
        DistanceForEscape = DistanceToTarget - 10;

        // Shots come every 1.5 to 3 seconds, with a new wait rolled after each shot.
        MinTimeAttack = 1.5f;
        MaxTimeAttack = 3;
        TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);

        Speed = 600f;
        OrgSpeed = Speed;
        CurrentHp = MaxHP = 95f;
        Defence = 10f;
        Diffusion = true;
        Money = 15;

        // Spawns 85 units right of and 10 above the camera's local position, keeping its own z.
        transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85,
                                                GameManager.Instance.gameCamera.transform.localPosition.y + 10,
                                                transform.localPosition.z);

        // inputs[0] must be a boxed int, or the unboxing cast throws InvalidCastException.
        int distance = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(distance);
        IsInited = true;
    }

    public override void Reset()
    {
        base.Reset();

        // Locks z movement and all rotation; IEDie later loosens the z rotation lock for the fall.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        rigidbody.drag = 10;
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        // Mirrors the sprite by the sign of scale x: 1 while right of the target, -1 otherwise. A
        // visible HP bar is given the same sign.
        if (MyTransform.position.x > TargetTransform.position.x)
        {
            MyTransform.localScale = new Vector3(1, MyTransform.localScale.y, MyTransform.localScale.z);
            if (HpBar.gameObject.activeSelf)
            {
                if (HpBar.localScale.x != 1)
                {
                    HpBar.localScale = new Vector2(1, HpBar.localScale.y);
                }
            }
        }
        else
        {
            MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y, MyTransform.localScale.z);
            if (HpBar.gameObject.activeSelf)
            {
                if (HpBar.localScale.x != -1)
                {
                    HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
                }
            }
        }

        switch (CurrentActionType)
        {
            case ActionType.IDLE:
            case ActionType.FREEZE:
            case ActionType.RUN_FORWARD:
                if (ForceFollowPlayer)
                {
                    MoveByAI();
                }
                break;
            // RUN_BACK keeps MoveByAI running, so the escape velocity is applied again each frame
            // until the target is far enough away.
            case ActionType.RUN_BACK:
                if (ForceFollowPlayer)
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

    public override void Attack()
    {
        base.Attack();
        // Range is checked in 2D only; beyond DistanceToTarget the timer does not advance at all.
        if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget)
        {
            return;
        }
        // Elapsed time grows only on frames that do not fire and is reset to 0 when a shot leaves.
        if (ElapsedTimeToNextShoot > TimeToNextShoot)
        {
            ElapsedTimeToNextShoot = 0;
            Vector3 position = TargetTransform.position;
            // Aims at the target's x, with y spread by up to 2 either way.
            position = new Vector2(position.x, UnityEngine.Random.Range(position.y - 2, position.y + 2));
            CurrentWeapon.CreateBullet(position);
            TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);
        }
        else 
        {
            ElapsedTimeToNextShoot += Time.deltaTime;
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
        if (CurrentActionType == ActionType.DIED) return;
        
        // Hit reactions play only from these states. RUN_BACK is included, so a fleeing enemy
        // stops to flinch, and IDLE then ends its retreat.
        if (CurrentActionType == ActionType.IDLE ||
            CurrentActionType == ActionType.RUN_FORWARD ||
            CurrentActionType == ActionType.RUN_BACK)
        {
            IsHit = true;
            // The setter stops the animator when the state changes, so Hit or Headshot has to be
            // played after this line.
            CurrentActionType = ActionType.IDLE;
            if (contactPoint.y - MyTransform.localPosition.y > 0.06f)
            {
                CurrentAnimator.Play("Headshot");
            }
            else
            {
                CurrentAnimator.Play("Hit");                
            }
            CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
        }
        CurrentHp -= damage;
        HpBar.gameObject.SetActive(true);
        // The clip offset is HP fraction minus one: 95 HP gives 0, and 57 gives 0.6 - 1 = -0.4.
        HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0f, 1f, 1f);
        if (CurrentHp <= 0)
        {
            CurrentActionType = ActionType.DIED;
        }
    }

    #endregion

    #region GET SET
    public override ActionType CurrentActionType
    {
        get
        {
            return base.CurrentActionType;
        }
        set
        {
            // The change check means MoveByAI can set RUN_BACK every frame without restarting the
            // RunBack animation.
            if (base.CurrentActionType != value)
            {
                base.CurrentActionType = value;
                switch (base.CurrentActionType)
                {
                    case ActionType.FREEZE:
                    case ActionType.IDLE:
                        CurrentAnimator.Stop();
                        if (AvatarSprite.spriteId != 7) AvatarSprite.SetSprite(7);
                        break;
                    case ActionType.RUN_FORWARD:
                        CurrentAnimator.Play("Run");
                        break;
                    case ActionType.RUN_BACK:
                        CurrentAnimator.Play("RunBack");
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
    #endregion
    #endregion

    #region PRIVATE METHODS
    public override void MoveByAI()
    {
        base.MoveByAI();
        // Closer than the escape distance, x velocity becomes ±Speed × fixedDeltaTime, for example
        // 600 × 0.02 = 12. The current vertical velocity is kept, so falling continues.
        if (CurrentDistanceToTarget < DistanceForEscape)
        {
            // Right of the target it gets +x, so it moves away from the target in both branches.
            if (MyTransform.position.x > TargetTransform.position.x)
            {
                MyRigidbody.velocity = new Vector3(1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }
            else
            {
                MyRigidbody.velocity = new Vector3(-1, 0, 0) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }
            CurrentActionType = ActionType.RUN_BACK;
        }
        else if (CurrentDistanceToTarget >= DistanceForEscape && CurrentDistanceToTarget <= DistanceToTarget)
        {
            // Between the escape distance and DistanceToTarget it stands still; beyond
            // DistanceToTarget nothing is set here.
            CurrentActionType = ActionType.IDLE;
        }
    }

    public override void InitWeapon()
    {
        // The sniper weapon is created once, from its prefab, under the Weapon child.
        if (CurrentWeapon == null)
        {
            Transform weaponSlot = Utilizer.FindChildByName(MyTransform, "Weapon");
            GameObject weaponPrefab = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/Sniper")) as GameObject;
            CurrentWeapon = weaponPrefab.GetComponent<WeaponBase>();
            weaponPrefab.transform.parent = weaponSlot;
            weaponPrefab.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.SNIPER);
        }        
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
    }
    #endregion

    #region COROUTINE
    /// <summary>
    /// Same fall as the other foot enemy. The fade starts, the weapon and HP bar hide, and the body
    /// turns to ±80 degrees. At 0.2 s the sprite swaps and it turns to ±90. At 0.4 s everything
    /// freezes. At 1.4 s it is deleted.
    /// </summary>
    IEnumerator IEDie()
    {
        TweenAlphaBody.enabled = true;
        CurrentWeapon.gameObject.SetActive(false);
        HpBar.gameObject.SetActive(false);
        CurrentAnimator.Stop();
        AvatarSprite.SetSprite("E_die");    
        MyRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        Hashtable rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -80f : 80f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.4f);
        iTween.RotateTo(gameObject, rotateOption);
        yield return new WaitForSeconds(0.2f);
        AvatarSprite.SetSprite("E_die_2");
        rotateOption = iTween.Hash("z", MyTransform.position.x > TargetTransform.position.x ? -90f : 90f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.1f);
        iTween.RotateTo(gameObject, rotateOption);
        yield return new WaitForSeconds(0.2f);
        MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        yield return new WaitForSeconds(1);
        CharacterManager.Instance.DeleteEnemy(this);
    }
    #endregion
}
