/*
 * Shared weapon behaviour, built on WeaponStatus, which holds Attack, BulletMax, TimeToNextAttack
 * and ReloadTime. Init must run first: it caches the transforms and the owner's type, then passes
 * the WeaponDataTemp row to InitData, which scales the stats by level and fills the magazine. The
 * subclass CreateBullet methods check three locks, IsVibrating, IsReloading and IsChange.
 * AnimationShot, ReloadAuto and AnimationChangeWeapon set these locks and clear them through
 * delayed Invoke calls.
 */
using UnityEngine;
using System.Collections;

public class WeaponBase : WeaponStatus
{
    protected WeaponType mWeaponType;
    protected int mBulletCurrent;
    protected float mSpeed;
    protected float mRange;
    protected bool mPenetration;
    protected bool mDiffusion;
    protected bool mIsReloading;
    protected int mLevel;
    /// <summary>
    /// Seconds since the last shot or levelling; Update uses it to level a player's weapon again.
    /// </summary>
    protected float elapseTimeToNextAttack;
    protected CharacterEntity currentCharacter;
    protected GameObject cartoucheResource;
    protected CharacterType currentCharacterType;
    /// <summary>
    /// The tk2d animator on the Gun child, used for sprite clips; animShot is the separate Animator
    /// on this object.
    /// </summary>
    protected tk2dSpriteAnimator animator;
    protected bool isVibrating;
    /// <summary>
    /// True from AnimationChangeWeapon until ChangeWeaponAction clears it on the player's current
    /// weapon.
    /// </summary>
    protected bool isChange;

    protected GameObject mBulletAsset;
    protected Transform turret;
    protected Cartouche cartouche;
    protected Transform target;	
    protected Animator animShot;
    protected float timeToNormalDirection = 1f;
    private Transform myTransform;
    private Transform parentTransform;

    public WeaponBase()
    {
    }

    public bool IsChange
    {
        get { return isChange; }
        set { isChange = value; }
    }

    public GameObject BulletAsset
    {
        get { return mBulletAsset; }
        set { mBulletAsset = value; }
    }

    public Transform Target
    {
        get { return target; }
        set { target = value; }
    }

    public Cartouche Cartouche
    {
        get { return cartouche; }
        set { cartouche = value; }
    }
	
	public Transform Turret
	{
		get { return turret; }
		set { turret = value; }
	}
	
    public bool IsVibrating
    {
        get { return isVibrating; }
        set { isVibrating = value; }
    }

    public WeaponType CurrentWeaponType
    {
        get
        {
            return mWeaponType;
        }
        set
        {
            mWeaponType = value;
        }
    }

    public int BulletCurrent
    {
        get
        {
            return mBulletCurrent;
        }
        set
        {
            mBulletCurrent = value;
        }
    }

    public float Speed
    {
        get
        {
            return mSpeed;
        }
        set
        {
            mSpeed = value;
        }
    }

    public float Range
    {
        get
        {
            return mRange;
        }
        set
        {
            mRange = value;
        }
    }

    public bool Penetration
    {
        get
        {
            return mPenetration;
        }

        set
        {
            mPenetration = value;
        }
    }

    public bool Diffusion
    {
        get
        {
            return mDiffusion;
        }

        set
        {
            mDiffusion = value;
        }
    }

    public bool IsReloading
    {
        get
        {
            return mIsReloading;
        }

        set
        {
            // Clearing the flag refills the magazine to BulletMax and stops the animator, whether
            // or not a reload was running. Setting it to true only stores it.
            if (!value)
            {
                BulletCurrent = BulletMax;
                ReloadAnimationFinish();
            }

            mIsReloading = value;
        }
    }

    public int Level
    {
        get
        {
            return mLevel;
        }

        set
        {
            mLevel = value;
        }
    }

    public float ElapsedTimeToNextAttack
    {
        get { return elapseTimeToNextAttack; }
        set { elapseTimeToNextAttack = value; }
    }

    public float TimeToNormalDirection
    {
        get { return timeToNormalDirection; }
        set { timeToNormalDirection = value; }
    }

    public CharacterEntity CurrentCharacter
    {
        get { return currentCharacter; }
        set { currentCharacter = value; }
    }

    public CharacterType CurrentCharacterType
    {
        get { return currentCharacterType; }
        set { currentCharacterType = value; }
    }

    public tk2dSpriteAnimator CurrentAnimator
    {
        get { return animator; }
        set { animator = value; }
    }

    public Transform MyTransform
    {
        get { return myTransform; }
    }

    /// <summary>
    /// The inputs are read by index: 0 feeds Attack, 1 Speed, 2 BulletMax, 3 Range, 4
    /// TimeToNextAttack, 5 ReloadTime, 7 Penetration, 8 Diffusion and 9 the weapon type. Indices 1
    /// and 3 must be boxed floats, and 0, 2 and 9 boxed ints, or the unboxing casts throw
    /// InvalidCastException.
    /// </summary>
    public void InitData(params object[] inputs)
    {
        if (CurrentCharacterType == CharacterType.PLAYER)
        {
            // Only the player uses a saved level; any other owner is level 1 and gets the base
            // values.
            Level = SaveManager.MyProfile.GetLevel(CurrentWeaponType);
        }
        else
        {
            Level = 1;
        }

        // This is integer maths: each level above 1 adds a twentieth of the base, truncated. Base
        // 30 at level 5 gives 30 + 120/20 = 36, while at level 4, 90/20 truncates to 4 and gives
        // 34.
        Attack = Mathf.CeilToInt((int)inputs[0] + ((Level - 1) * (int)inputs[0] / 20));
        BulletMax = Mathf.CeilToInt((int)inputs[2] + ((Level - 1) * (int)inputs[2] / 20));

        // Going through a string lets any boxed numeric type be read as a double, which a direct
        // unboxing cast would reject.
        inputs[4] = double.Parse(inputs[4].ToString());
        // Each level removes a twentieth of the base, and the result is divided by 40 and rounded
        // to one decimal. Base 20 gives 0.5 at level 1 and 0.4 at level 5. Past level 21 the value
        // goes negative and is clamped to 0.
        double timeFire = System.Math.Round((((double)inputs[4] - (Level - 1) * (double)inputs[4] / 20f) / 40f), 1);
        TimeToNextAttack = float.Parse(timeFire.ToString());
        if (TimeToNextAttack < 0f)
        {
            TimeToNextAttack = 0f;
        }

        inputs[5] = double.Parse(inputs[5].ToString());
        // Each level removes a fortieth of the base, rounded to one decimal. Base 2 at level 5
        // gives 1.8, and past level 41 the value is clamped to 0.
        double reload = System.Math.Round((((double)inputs[5] - (Level - 1) * (double)inputs[5] / 40f)), 1);
        ReloadTime = float.Parse(reload.ToString());
        if (ReloadTime < 0f)
        {
            ReloadTime = 0f;
        }

        mBulletCurrent = BulletMax;
        mSpeed = (float)inputs[1];
        mRange = (float)inputs[3];
        mPenetration = (bool)inputs[7];
        mDiffusion = (bool)inputs[8];
        mWeaponType = (WeaponType)(int)inputs[9];
        animShot = GetComponent<Animator>();

        MyTransform.localScale = Vector3.one;
        CurrentAnimator = Utilizer.FindChildByName(MyTransform, "Gun").GetComponent<tk2dSpriteAnimator>();
    }

    public virtual void Init(CharacterEntity charater, WeaponType weaponType)
    {
        // These values must be set before InitData, which reads CurrentCharacterType and scales
        // MyTransform.
        myTransform = transform;
        parentTransform = myTransform.parent;
        CurrentCharacter = charater;
        CurrentCharacterType = charater.CurrentCharacterType;
        mWeaponType = weaponType;
        InitData(WeaponDataTemp.GetWeaponData(weaponType));
    }

    /// <summary>
    /// Stops the idle weapon sound bus; the subclasses in these files override this method without
    /// calling it.
    /// </summary>
    public virtual bool ChangeWeapon()
    {
        MasterAudio.StopBus("Weapon_Idle");
        return true;
    }

    public virtual void Reset()
    {
        if (CurrentAnimator != null)
        {
            CurrentAnimator.StopAndResetFrame();
        }
    }

    public virtual void PlayAttackSound()
    {
        AudioManager.Instance.PlayWeaponAttackSound(CurrentWeaponType);
    }

    public virtual void CreateBullet(Vector2 posEnd)
    {
        // Only enemies and hostages reload automatically, and only when empty and not already
        // reloading. This never rejects the shot itself.
        if (CurrentCharacterType == CharacterType.ENEMY || CurrentCharacterType == CharacterType.HOSTAGE)
        {
            if (BulletCurrent < 1 && !IsReloading)
            {
                ReloadAuto();
            }
        }
    }

    public virtual void Hit(CharacterEntity targetCharacter)
    {
        // Dead targets are ignored. GetHit receives half of Attack minus a quarter of Defence,
        // further divided by 5 for the Player tag. Attack 40 and Defence 20 give 15 against an
        // Enemy and 3 against the Player. Any other tag passes 0, and a high Defence can make the
        // value negative.
        if (targetCharacter != null)
        {
            if (targetCharacter.CurrentHp <= 0)
            {
                return;
            }

            float percent = 0;
            if (targetCharacter.tag.Equals("Player"))
            {
                percent = ((Attack / 2.0f) - (targetCharacter.Defence / 4.0f)) / 5f;
            }
            else if (targetCharacter.tag.Equals("Enemy"))
            {
                percent = (Attack / 2.0f) - (targetCharacter.Defence / 4.0f);
            }

            targetCharacter.GetHit(percent);
        }
    }

    public virtual void Update()
    {
        // Enemies face Target every frame, so Target must be set before Update runs. The angle is
        // the atan2 angle with y 180 mirroring the parent, plus 180 when the target is to the
        // right.
        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            if (MyTransform.parent.position.x > Target.position.x)
            {
                parentTransform.eulerAngles = new Vector3(0f, 180f, -Mathf.Atan2(parentTransform.position.y - Target.position.y,
                    parentTransform.position.x - Target.position.x) * Mathf.Rad2Deg);
            }
            else
            {
                parentTransform.eulerAngles = new Vector3(0f, 180f, Mathf.Atan2(parentTransform.position.y - Target.position.y,
                    parentTransform.position.x - Target.position.x) * Mathf.Rad2Deg + 180f);
            }
        }

        if (CurrentCharacterType == CharacterType.PLAYER && CharacterManager.Instance.player.CurrentActionType != ActionType.DIED)
        {
            // The weapon is levelled once the counter passes timeToNormalDirection, keeping the y
            // flip. AnimationShot resets the counter, so the aim holds for that long after each
            // shot.
            if (ElapsedTimeToNextAttack > timeToNormalDirection)
            {
                ElapsedTimeToNextAttack = 0;
                MyTransform.parent.eulerAngles = new Vector3(0f, MyTransform.parent.eulerAngles.y, 0f);
            }
            else
            {
                ElapsedTimeToNextAttack += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Update weapon face direction
    /// </summary>
    public virtual void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        Vector3 posThis = MyTransform.position;
        // With the target to the left, the parent mirrors with y 180 and uses the negated angle: a
        // target at (-1, 1) gives -atan2(1, -1) = -135, so z is -135. With the target to the
        // right, y stays 0: a target at (1, 1) gives -45 - 180 = -225, the same as 135.
        if (posThis.x > targetPosPixel.x)
        {
            MyTransform.parent.eulerAngles = new Vector3(0f, 180f, -Mathf.Atan2(posThis.y - targetPosPixel.y, posThis.x - targetPosPixel.x) * Mathf.Rad2Deg);
        }
        else
        {
            MyTransform.parent.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(posThis.y - targetPosPixel.y, posThis.x - targetPosPixel.x) * Mathf.Rad2Deg - 180f);
        }
    }

    public virtual void ReloadAnimation()
    {
        // Only the player hears the reload sound. The parent's rotation is reset before the Reload
        // clip plays.
        if (CurrentCharacter.CurrentCharacterType == CharacterType.PLAYER)
        {
            AudioManager.Instance.PlayReloadSound(mWeaponType);
        }
        MyTransform.parent.localEulerAngles = Vector3.zero;
        CurrentAnimator.Play("Reload");
    }

    public void ReloadAuto()
    {
        // IsReloading locks firing. After ReloadTime, ReloadAutoFinish clears it, and the setter
        // refills the magazine.
        IsReloading = true;
        ReloadAnimation();
        Invoke("ReloadAutoFinish", ReloadTime);
    }

    public void ReloadAutoFinish()
    {
        IsReloading = false;
    }

    /// <summary>
    /// Stops the reload animation and resets its frame
    /// </summary>
    public virtual void ReloadAnimationFinish()
    {
        CurrentAnimator.StopAndResetFrame();
    }

    public virtual void HandleWhenPlayerDied()
    {
        // Tweens the weapon's z rotation to -30 degrees over half a second with an elastic
        // ease-out.
        Hashtable rotateOption = iTween.Hash("z", -30f, "easetype", iTween.EaseType.easeOutElastic, "time", 0.5f);
        iTween.RotateTo(gameObject, rotateOption);
    }

    /// <summary>
    /// Animations the shot
    /// </summary>
    protected virtual void AnimationShot()
    {
        // IsVibrating blocks further shots until VibratingFinish runs after TimeToNextAttack. The
        // Shot state restarts from its beginning, so animShot must not be null.
        IsVibrating = true;
        ElapsedTimeToNextAttack = 0;
        animShot.Play("Shot", -1, 0f);
        Invoke("VibratingFinish", TimeToNextAttack);
    }

    protected void VibratingFinish()
    {
        IsVibrating = false;
    }

    /// <summary>
    /// Change weapon
    /// <para>Perform the weapon change animation</para>
    /// </summary>
    public virtual void AnimationChangeWeapon()
    {
        // Firing is locked and the change is marked. Without an Animator the handover runs at
        // once; otherwise it runs after 0.12 seconds.
        IsVibrating = true;
        ElapsedTimeToNextAttack = 0;
        MyTransform.parent.localEulerAngles = Vector3.zero;

        if (animShot == null)
        {
            ChangeWeaponAction();
        }
        else
        {
            animShot.Play("ChangeWeapon");
            Invoke("ChangeWeaponAction", 0.12f);
        }

        IsChange = true;
    }

    protected void ChangeWeaponAction()
    {
        // Acts on the player's CurrentWeapon, which may be another object: it shows that weapon,
        // resets its sprite, runs its ChangeWeapon, which clears IsVibrating, and clears its
        // IsChange. This object is hidden only if its type differs.
        CharacterManager.Instance.player.CurrentWeapon.gameObject.SetActive(true);
        CharacterManager.Instance.player.CurrentWeapon.animator.StopAndResetFrame();
        CharacterManager.Instance.player.CurrentWeapon.ChangeWeapon();
        CharacterManager.Instance.player.CurrentWeapon.IsChange = false;

        if (CharacterManager.Instance.player.CurrentWeapon.CurrentWeaponType != CurrentWeaponType)
        {
            gameObject.SetActive(false);
        }

        MyTransform.localEulerAngles = Vector3.zero;
    }

    protected void ChangeWeaponFinish()
    {
        // animShot must not be null; ShotGun and Sniper call this from ChangeWeapon.
        animShot.Play("ChangeWeaponFinish");
    }

    public virtual void CartoucheAction()
    {
        // Each call spawns a new pooled casing and replaces the Cartouche reference. A player
        // turned by a positive local y, or an enemy with positive x scale, passes false; the other
        // facing passes true. Hostages get no Init call.
        Cartouche = GameManager.Instance.cartouchePrefab.Spawn();

        Cartouche.transform.parent = CharacterManager.Instance.transform;
        Cartouche.transform.position = MyTransform.position;
        if (CurrentCharacter.CurrentCharacterType == CharacterType.PLAYER)
        {
            if (CurrentCharacter.transform.localEulerAngles.y > 0)
            {
                Cartouche.Init(false);
            }
            else
            {
                Cartouche.Init(true);
            }
        }
        else
        {
            if (CurrentCharacter.CurrentCharacterType == CharacterType.ENEMY)
            {
                if (CurrentCharacter.transform.localScale.x > 0)
                {
                    Cartouche.Init(false);
                }
                else
                {
                    Cartouche.Init(true);
                }
            }
        }
    }
}
