/*
 * Drives a slow armored enemy whose body may rotate around z. Init finds the tread animator and
 * sets the rigidbody's centre of mass. DoUpdate turns it toward the target, keeps the HP bar's
 * rotation in step with the hull, plays its action sound while it is on screen, and advances
 * through MoveByAI until it is within DistanceToTarget. The CurrentActionType setter freezes the
 * rigidbody and treads when idle and releases them for running. Hits only lower HP; at zero, DIED
 * starts IEDie, which plays smoke and the wreck animation and removes the tank 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// @class: TankEnemy 
/// </summary>
public class TankEnemy : BaseEnemy
{
    #region PUBLIC VARIABLES
    /// <summary>
    /// Init reads its local position as the rigidbody's centre of mass, so it must be assigned.
    /// </summary>
    public Transform centerOfMass;
    public ParticleSystem smokeEffect;
    #endregion

    #region PRIVATE VARIABLES
    /// <summary>
    /// Animator of the child named Chain; the setter plays or stops the tread motion through it.
    /// </summary>
    tk2dSpriteAnimator chainAnimator;
    #endregion

    public override void Init(params object[] inputs)
    {
        base.Init(inputs);

        // Must be found before the state is set below, since the setter calls chainAnimator.
        chainAnimator = Utilizer.FindChildByName(MyTransform, "Chain").GetComponent<tk2dSpriteAnimator>();

        CurrentEnemyType = EnemyType.TANK_ENEMY;
        CurrentActionType = ActionType.RUN_FORWARD;
        DistanceToTarget = UnityEngine.Random.Range(30f, 50f);

        MinTimeAttack = 3f;
        MaxTimeAttack = 5f;
        TimeToNextShoot = UnityEngine.Random.Range(MinTimeAttack, MaxTimeAttack);

        Speed = 480f;
        OrgSpeed = Speed;
        // 180 HP and defence 130; Diffusion is off for this type.
        CurrentHp = MaxHP = 180f;
        Defence = 130f;
        MinDistanceCanAttack = 10;
        Diffusion = false;
        Money = 30;

        // Spawns 75 units right of and 10 above the camera's local position.
        transform.localPosition = new Vector3(GameManager.Instance.gameCamera.transform.localPosition.x + 75,
                                               GameManager.Instance.gameCamera.transform.localPosition.y + 10,
                                               transform.localPosition.z);

        int distance = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(distance);

        // The rigidbody takes the marker's local position as its centre of mass.
        MyRigidbody.centerOfMass = centerOfMass.localPosition;
        IsInited = true;
    }

    public override void Reset()
    {
        base.Reset();

        // Leaves z rotation free so the hull can tilt; the sprite is reset to the intact body.
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        rigidbody.drag = 10;
        AvatarSprite.SetSprite("tank_body");
    }

    public override void DoUpdate()
    {
        base.DoUpdate();

        if (MyTransform.position.x > TargetTransform.position.x)
        {
            MyTransform.localScale = new Vector3(1, MyTransform.localScale.y, MyTransform.localScale.z);
            if (HpBar.gameObject.activeSelf)
            {
                if (HpBar.localScale.x != 1)
                {
                    HpBar.localScale = new Vector2(1, HpBar.localScale.y);
                }
                // On this side of the target the bar's rotation is cleared to level.
                HpBar.eulerAngles = Vector3.zero;
            }            
        }
        else
        {
            MyTransform.localScale = new Vector3(-1, MyTransform.localScale.y, MyTransform.localScale.z);
            if (HpBar.gameObject.activeSelf)
            {
                // On the first flipped frame, while the bar is still at +1, it turns by twice the
                // hull's angles, so a 10-degree tilt turns it 20. After that it turns only by the
                // change since the last frame, so moving from 10 to 12 turns it 2.
                if (HpBar.localScale.x == 1)
                {
                    HpBar.Rotate(MyTransform.eulerAngles * 2, Space.World);
                }
                else
                {
                    HpBar.Rotate(MyTransform.eulerAngles - PreviousEulerAngles, Space.World);
                }
                if (HpBar.localScale.x != -1)
                {
                    HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
                }
                // Stored only while the bar is shown and flipped, for the next frame's difference.
                PreviousEulerAngles = MyTransform.eulerAngles;
            }
        }

        Vector3 screenPosition = GameManager.Instance.gameCamera.WorldToScreenPoint(MyTransform.position);
        // The sound call is made every frame while the tank's screen x is between 0 and
        // Screen.width.
        if (screenPosition.x > 0 && screenPosition.x < Screen.width)
        {
            AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.TANK_ENEMY, CurrentActionType);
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
            case ActionType.JUMP:
                break;
            case ActionType.DIED:
                break;
        }
    }

    public override void Attack()
    {
        base.Attack();
        if (Vector2.Distance(MyTransform.position, TargetTransform.position) > DistanceToTarget)
        {
            return;
        }
        if (ElapsedTimeToNextShoot > TimeToNextShoot)
        {
            ElapsedTimeToNextShoot = 0;
            Vector3 position = TargetTransform.position;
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

    /// <summary>
    /// No hit animation: a live tank only loses HP and shows the bar, whose clip offset is HP
    /// fraction minus one.
    /// </summary>
    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        base.GetShootAtContact(damage, contactPoint);
        if (CurrentActionType == ActionType.DIED) return;

        CurrentHp -= damage;
        HpBar.gameObject.SetActive(true);
        HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0f, 1f, 1f);
        if (CurrentHp <= 0)
        {
            CurrentActionType = ActionType.DIED;
        }
    }

    #region GET SET
    public override ActionType CurrentActionType
    {
        get
        {
            return base.CurrentActionType;
        }
        set
        {
            if (base.CurrentActionType != value)
            {
                base.CurrentActionType = value;
                switch (base.CurrentActionType)
                {
                    case ActionType.FREEZE:
                    case ActionType.IDLE:
                        // FreezeAll holds a stopped tank in place; RUN_FORWARD restores the
                        // constraints set in Reset.
                        MyRigidbody.constraints = RigidbodyConstraints.FreezeAll;
                        chainAnimator.Stop();
                        break;
                    case ActionType.RUN_FORWARD:
                        MyRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                        chainAnimator.Play("Move");
                        break;
                    case ActionType.DIED:
                        Died();
                        break;
                }
            }
        }
    }
    #endregion

    #region PRIVATE METHODS
    public override void MoveByAI()
    {
        base.MoveByAI();
        if (CurrentDistanceToTarget <= DistanceToTarget)
        {
            CurrentActionType = ActionType.IDLE;
        }
    }

    public override void InitWeapon()
    {
        // Uses the rocket launcher already on the TankRocket child; each call fetches and
        // initialises it again.
        CurrentWeapon = Utilizer.FindChildByName(MyTransform, "TankRocket").GetComponent<WeaponBase>();
        CurrentWeapon.Init(this, WeaponType.TANK_ROCKET);
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);
    }
    #endregion

    #region
    IEnumerator IEDie()
    {
        // Hides the Chain and Body children and plays the wreck animation. Position is frozen but
        // rotation stays free, and removal follows after 1.5 seconds.
        smokeEffect.Play();
        TweenAlphaBody.enabled = true;
        HpBar.gameObject.SetActive(false);
        Utilizer.FindChildByName(MyTransform, "Chain").gameObject.SetActive(false);
        Utilizer.FindChildByName(MyTransform, "Body").gameObject.SetActive(false);
        CurrentAnimator.Play("Die");
        rigidbody.constraints = RigidbodyConstraints.FreezePosition;
        yield return new WaitForSeconds(1.5f);
        CharacterManager.Instance.DeleteEnemy(this);
    }
    #endregion
}
