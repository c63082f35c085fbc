/*
 * Drives a hostage character that stays caged until Rescue. It then becomes either an ally that
 * follows the player and shoots, or, when IsMe or IsWeak is set, a runner that heads left. Start
 * pulls the player transform and the enemy list from CharacterManager, and Update reads both. Each
 * frame Update chooses a mode: GoHome for runners, otherwise FindEnemy, Attack and the Idle/Move
 * pair, which pass control back and forth through CurrentActionType. Damage can demote an ally
 * through ForceGoHome, which also removes it from the manager's hostage list.
 */
using UnityEngine;

public class Hostage : CharacterEntity
{
    public Transform orgWeapon;
    public Transform handTransform;
    public GameObject info;
    public UILabel lbName;
    public UILabel lbScore;
    public tk2dClippedSprite hpBarContent;
    public Transform hpBar;

    Transform playerTransform;
    Vector3 targetPosition;
    CharacterEntity targetEnemy;
    BetterList<BaseEnemy> listEnemies;
    float timeToNextShoot;
    float elapsedTimeToNextShoot;
    bool isFreedom = false;
    bool isMe;
    bool isWeak;


    public bool IsMe
    {

        get { return isMe; }
        set { isMe = value; }
    }
    public bool IsWeak
    {

        get { return isWeak; }
        set { isWeak = value; }
    }


    void Start()
    {
        base.Init(null);
        playerTransform = CharacterManager.Instance.player.transform;
        Speed = 1050;
        OrgSpeed = Speed;
        CurrentCharacterType = CharacterType.HOSTAGE;
        listEnemies = CharacterManager.Instance.ListEnemies;
        isFreedom = false;
        // CurrentHp holds fractions, since GetShootAtContact subtracts a float damage from it;
        // both it and MaxHP start at 20.
        CurrentHp = MaxHP = 20;
        IsInited = true;
    }

    void Update()
    {
        base.DoUpdate();

        if (isFreedom)
        {
            // go back to home
            if (isMe || IsWeak)
            {
                GoHome();
            }
            else
            {
                FindEnemy();
                Attack();
                switch (CurrentActionType)
                {
                    case ActionType.IDLE:
                        Idle();
                        break;
                    case ActionType.RUN_FORWARD:
                        Move();
                        break;

                }
            }
        }

        // This check runs whether or not the hostage is freed, but only weak hostages qualify; it
        // removes them once they trail the player by more than 50 units.
        if (transform.position.x < playerTransform.position.x - 50 && IsWeak)
        {
            Destroy(gameObject);
        }
    }

    void Move()
    {


        // Arrival tolerance is 0.5 units. Inside it the hostage switches to IDLE, and Idle waits
        // for the player to move again.
        if (Vector3.Distance(transform.position, targetPosition) > 0.5f)
        {

            // A screen x of 0 or less means the hostage has dropped off the left edge, so it is
            // given a new target 5 to 20 units ahead of the player and pushed right.
            if (GameManager.Instance.gameCamera.WorldToScreenPoint(transform.position).x <= 0)
            {
                CurrentActionType = ActionType.RUN_FORWARD;
                targetPosition = new Vector3(playerTransform.position.x + Random.Range(5f, 20f), playerTransform.position.y, playerTransform.position.z);
                // Horizontal speed is Time.fixedDeltaTime * Speed, and the vertical velocity is
                // kept for gravity; at a 0.02 fixed step and Speed 1050 that is 21 units per
                // second.
                MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }

            if (transform.position.x > targetPosition.x + 0.5f)
            {
                // A yaw of 180 faces left and 0 faces right; Attack, Rescue and ForceGoHome use
                // the same convention.
                transform.localEulerAngles = new Vector3(0, 180, 0);
                MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }
            else if (transform.position.x < targetPosition.x - 0.5f)
            {
                transform.localEulerAngles = new Vector3(0, 0, 0);
                MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
            }
            else
            {
                CurrentActionType = ActionType.IDLE;
            }

        }
        else
        {
            CurrentActionType = ActionType.IDLE;
        }
    }

    void Idle()
    {
        // Idle leaves IDLE only while the player runs or rushes, and picks a spot within 15 units
        // either side of the player.
        if (CharacterManager.Instance.player.CurrentActionType == ActionType.RUN_BACK || CharacterManager.Instance.player.CurrentActionType == ActionType.RUN_FORWARD ||
            CharacterManager.Instance.player.CurrentActionType == ActionType.RUSH)
        {
            targetPosition = new Vector3(playerTransform.position.x + Random.Range(-15f, 15f), playerTransform.position.y, playerTransform.position.z);
            CurrentActionType = ActionType.RUN_FORWARD;
        }
    }

    public override void Attack()
    {
        base.Attack();

        // timeToNextShoot starts at 0, so the first shot comes on the second frame after a target
        // is found, and later shots come every 2 seconds. The timer advances only while a target
        // exists.
        if (targetEnemy != null)
        {
            if (elapsedTimeToNextShoot > timeToNextShoot)
            {

                elapsedTimeToNextShoot = 0;

                if (transform.position.x > targetEnemy.transform.position.x)
                {
                    transform.localEulerAngles = new Vector3(0, 180, 0);
                }
                else
                    transform.localEulerAngles = new Vector3(0, 0, 0);

                // The hostage turns to face the target before firing at the target's current
                // position.
                CurrentWeapon.CreateBullet(targetEnemy.transform.position);

                timeToNextShoot = 2;
            }
            else
                elapsedTimeToNextShoot += Time.deltaTime;
        }
    }

    private void FindEnemy()
    {

        // choose closer enemy
        if (targetEnemy == null || targetEnemy.CurrentHp <= 0)
        {
            int index = 0;

            for (int i = 0; i < listEnemies.size - 1; i++)
            {
                if (listEnemies[i].ForceFollowPlayer && Vector3.Distance(transform.position, listEnemies[i].transform.position) > Vector2.Distance(transform.position, listEnemies[i + 1].transform.position))
                {
                    index = i + 1;
                }
            }
            if (index < listEnemies.size)
                targetEnemy = listEnemies[index];
        }
    }

    public void Rescue()
    {
        AudioManager.Instance.PlayEffectSound(SoundEffectType.OPEN_JAIL);

        // When 10 hostages are already listed, the one with the lowest CurrentHp is sent home
        // before this one is added.
        if (CharacterManager.Instance.ListHostage.size == 10)
        {
            CharacterEntity weakestHostage = CharacterManager.Instance.ListHostage[0];

            foreach (CharacterEntity hostage in CharacterManager.Instance.ListHostage)
            {
                if (hostage.CurrentHp < weakestHostage.CurrentHp)
                {
                    weakestHostage = hostage;
                }
            }

            (weakestHostage as Hostage).ForceGoHome();
        }

        isFreedom = true;

        RewardForPlayer();

        if (!IsMe)
        {
            // The info object is reparented so it follows the hostage, 8 units above its position.
            info.transform.parent = transform;
            info.transform.position = new Vector3(info.transform.position.x, transform.position.y + 8, info.transform.position.z);
        }
        CurrentActionType = ActionType.RUN_FORWARD;
        gameObject.layer = playerTransform.gameObject.layer;


        // The arrow is turned 90 degrees, moved below the info object and set blinking, while the
        // name and score labels are hidden next.
        Transform arrowTransform = Utilizer.FindChildByName(info.transform, "Arrow");
        arrowTransform.Rotate(new Vector3(0, 0, -90));
        arrowTransform.localPosition = new Vector3(0, -50, arrowTransform.localPosition.z);
        arrowTransform.GetComponent<AnimationBlinking>().Play();


        lbName.gameObject.SetActive(false);
        lbScore.gameObject.SetActive(false);

        // Only ally hostages get a weapon and a follow target. IsMe hostages face left and run,
        // and GoHome keeps them moving in Update.
        if (!isMe)
        {
            InitWeapon();

            targetPosition = new Vector3(playerTransform.position.x + Random.Range(5f, 20f), playerTransform.position.y, playerTransform.position.z);
        }
        else
        {
            transform.localEulerAngles = new Vector3(0, 180, 0);
            CurrentAnimator.Play("Run");
        }

        CharacterManager.Instance.AddHostage(this);
    }

    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        // Caged, IsMe and weak hostages ignore hits entirely.
        if (!isFreedom || isMe || IsWeak)
            return;

        base.GetShootAtContact(damage, contactPoint);

        // Hits interrupt the movement states. Setting IDLE first plays Idle only if the state
        // changed; Hit then overrides it until HitCompleteDelegate restores Idle.
        if (CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUSH || CurrentActionType == ActionType.RUN_FORWARD
            || CurrentActionType == ActionType.RUN_BACK)
        {
            CurrentActionType = ActionType.IDLE;
            CurrentAnimator.Play("Hit");
            CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
        }

        CurrentHp -= damage;
        if (CurrentHp <= 0)
        {
            ForceGoHome();
        }
        else
        {
            hpBar.gameObject.SetActive(true);
            // The clip rect is shifted left by the lost fraction of HP; at 10 of 20 HP it starts
            // at x = -0.5, so half the bar shows.
            hpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0, 1, 1);
        }
    }

    public override ActionType CurrentActionType
    {
        get
        {
            return base.CurrentActionType;
        }
        set
        {
            // Animations restart only when the state really changes, so the assignments made every
            // frame do not reset the current clip.
            if (base.CurrentActionType != value)
            {
                base.CurrentActionType = value;

                switch (CurrentActionType)
                {
                    case ActionType.RUN_FORWARD:
                        CurrentAnimator.Play("Run");
                        break;
                    case ActionType.IDLE:
                        CurrentAnimator.Play("Idle");
                        break;
                    default:
                        CurrentAnimator.Play("Idle");
                        break;
                }
            }

        }
    }

    private void InitWeapon()
    {
        // The built-in weapon model stays hidden while an instantiated weapon is held; ForceGoHome
        // shows it again.
        orgWeapon.gameObject.SetActive(false);
        GameObject weapon = null;
        // Random.Range with ints excludes 100. So 0 to 90 gives a pistol (91 in 100), 91 to 95 a
        // machine gun (5) and 96 to 99 a shotgun (4).
        int typeValue = Random.Range(0, 100);

        if (typeValue <= 90)
        {
            weapon = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/PISTOL")) as GameObject;
            CurrentWeapon = weapon.GetComponent<WeaponBase>();
            weapon.transform.parent = handTransform;
            weapon.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.PISTOL);
        }
        else if (typeValue <= 95 && typeValue > 90)
        {
            weapon = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/MACHINEGUN")) as GameObject;
            CurrentWeapon = weapon.GetComponent<WeaponBase>();
            weapon.transform.parent = handTransform;
            weapon.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.MACHINEGUN);
        }
        else
        {
            weapon = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/SHOTGUN")) as GameObject;
            CurrentWeapon = weapon.GetComponent<WeaponBase>();
            weapon.transform.parent = handTransform;
            weapon.transform.localPosition = Vector3.zero;
            CurrentWeapon.Init(this, WeaponType.SHOTGUN);
        }

        weapon.transform.parent = handTransform;
        weapon.transform.localPosition = Vector3.zero;
        CurrentWeapon.ChangeWeapon();
    }

    private void RewardForPlayer()
    {
        // Each rescue restores 20 HP to the player.
        CharacterManager.Instance.player.RecoveryHp(20);
    }

    private void GoHome()
    {
        // This pushes the hostage left at the same speed Move uses and keeps its vertical
        // velocity.
        MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
    }
    private void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        // Unhooking the handler first means it runs once per Hit clip.
        CurrentAnimator.AnimationCompleted = null;
        CurrentAnimator.Play("Idle");
    }

    private void ForceGoHome()
    {
        // IsWeak makes Update switch to GoHome, makes GetShootAtContact ignore further hits and
        // enables the 50-unit cleanup in Update.
        IsWeak = true;
        CharacterManager.Instance.DeleteHostage(this);

        CurrentActionType = ActionType.RUN_FORWARD;

        if (CurrentWeapon != null)
            Destroy(CurrentWeapon.gameObject);

        orgWeapon.gameObject.SetActive(true);
        transform.localEulerAngles = new Vector3(0, 180, 0);
        CurrentAnimator.Play("Run");
        hpBar.gameObject.SetActive(false);
    }

}
