/*
 * Drives a shotgun-carrying enemy. Init sets its stats and places it ahead of the camera. Each
 * frame DoUpdate turns it toward the target and, when ForceFollowPlayer is set, lets MoveByAI
 * bring it closer until it is within DistanceToTarget, where it switches to IDLE. Attack fires on
 * a random timer, but only inside that range. Hits come in through GetShootAtContact. Every state
 * change goes through the CurrentActionType setter, which picks the animation; setting DIED calls
 * Died, whose IEDie coroutine plays the fall and then asks CharacterManager to delete the enemy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// @class: ShotGunEnemy 
/// </summary>
public class ShotGunEnemy : BaseEnemy
{
    #region PUBLIC METHODS
    #region OVERRIDE METHODS
    /// <summary>
    /// Calls base.Init first, so the type-specific values assigned below replace whatever the base
    /// sets.
    /// </summary>
    public override void Init(params object[] inputs)
    {
        base.Init(inputs);

        CurrentEnemyType = EnemyType.SHOT_GUN_ENEMY;
        CurrentActionType = ActionType.RUN_FORWARD;
        // The stopping range is rolled once per spawn, for example 24.3, so enemies of this type
        // halt at different distances from the target.
        DistanceToTarget = UnityEngine.Random.Range(20f, 30f);

        MinTimeAttack = 1f;
        MaxTimeAttack = 3f;
        // The first shot waits 1 to 3 seconds; Attack rolls a new wait after every shot.
        TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);

        Speed = 800f;
        OrgSpeed = Speed;
        CurrentHp = MaxHP = 95f;
        Defence = 10f;
        Diffusion = true;
        Money = 15;

        // Spawns 85 units right of and 10 above the camera's local position, keeping its own z.
        transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 85,
                                                GameManager.Instance.gameCamera.transform.localPosition.y + 10,
                                                transform.localPosition.z);

        // inputs[0] must hold a boxed int; unboxing any other type throws InvalidCastException.
        int distance = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(distance);
        IsInited = true;
    }

    public override void Reset()
    {
        base.Reset();

        // Locks z movement and all rotation so the body stays upright; IEDie later frees z
        // rotation so it can tip over.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        rigidbody.drag = 10;
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        // Scale x is 1 while the enemy is right of the target and -1 otherwise, which mirrors the
        // sprite. The HP bar is given the same sign only while it is shown, and only when its sign
        // differs.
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

        // Only the idle, freeze and run states move, and only when ForceFollowPlayer is set; JUMP
        // and DIED do nothing here.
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
            case ActionType.JUMP:
                break;
            case ActionType.DIED:
                break;
        }
    }

    public override void Attack()
    {
        base.Attack();
        // Vector2.Distance ignores z, so range is measured on the 2D plane.
        if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget)
        {
            return;
        }
        // The timer grows only on frames without a shot and drops to 0 when firing. With
        // TimeToNextShoot at 2 and 0.02-second frames, the shot comes on the first frame after
        // elapsed passes 2.
        if (ElapsedTimeToNextShoot > TimeToNextShoot)
        {
            ElapsedTimeToNextShoot = 0;
            Vector3 position = TargetTransform.position;
            // Aims at the target's x, with y shifted by up to 2 either way, so shots spread.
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
        // Once dead, further hits return here, so they neither replay animations nor lower HP
        // again.
        if (CurrentActionType == ActionType.DIED) return;
        
        if (CurrentActionType == ActionType.IDLE ||
            CurrentActionType == ActionType.RUN_FORWARD ||
            CurrentActionType == ActionType.RUN_BACK)
        {
            IsHit = true;
            // Play must come after this line, because the setter stops the animator when the state
            // actually changes.
            CurrentActionType = ActionType.IDLE;
            // A contact more than 0.06 above the enemy's local position counts as a headshot.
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
        // The clip x offset runs from 0 at full HP to -1 at zero. For example, 76 of 95 HP gives
        // 0.8 - 1 = -0.2.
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
            // Acts only on a real change, so setting the same state every frame neither restarts
            // Run nor calls Died twice.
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
        // After the base movement step, being at DistanceToTarget or closer switches the enemy to
        // IDLE.
        if (CurrentDistanceToTarget <= DistanceToTarget)
        {
            CurrentActionType = ActionType.IDLE;
        }
    }

    public override void InitWeapon()
    {
        // Builds the shotgun only once: it instantiates the prefab, parents it to the Weapon child
        // at zero offset and initialises it with this enemy as owner.
        if (CurrentWeapon == null)
        {
            Transform weaponSlot = Utilizer.FindChildByName(MyTransform, "Weapon");
            GameObject weaponPrefab = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/ShotGun")) as GameObject;
            CurrentWeapon = weaponPrefab.GetComponent<WeaponBase>();
            weaponPrefab.transform.parent = weaponSlot;
            weaponPrefab.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.SHOTGUN);
        }
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
    }
    #endregion

    #region COROUTINE
    /// <summary>
    /// Death timeline. At 0 s it hides the weapon and HP bar, starts the fade, sets the first death
    /// sprite and frees z rotation so the body can turn to ±80 degrees, with the sign chosen by
    /// which side of the target it lies on. At 0.2 s it shows the second sprite and turns to ±90.
    /// At 0.4 s it freezes everything. At 1.4 s CharacterManager removes the enemy.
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
