/*
 * Runs a chainsaw attack as a timed chain. CreateBullet aims and plays a "Load" clip, and that
 * clip's completion callback, StartShot, begins Chainsawing. Chainsawing and AnimationShot then
 * re-schedule each other every 0.1 seconds until mNumberAttack reaches zero. IsVibrating stays
 * true for the whole chain and is released by VibratingFinish after TimeToNextAttack, which keeps
 * CreateBullet from starting a second chain. ChangeWeapon clears that flag and poses the blade,
 * and the IsChange check in Chainsawing stops a chain partway.
 */
using UnityEngine;
using System;

public class Chainsaw : WeaponBase
{
    /// <summary>
    /// Strikes left in the current chain. CreateBullet resets it to 10 and each Chainsawing call
    /// takes one, so a full chain spawns ten hit objects.
    /// </summary>
    private int mNumberAttack = 10;

    #region Chainsaw
    public Chainsaw()
        : base() { }
    #endregion

    #region Init
    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);
        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }
        Turret = Utilizer.FindChildByName(transform, "Turret");
        BulletAsset = MyPrefabManager.GetCommonPrefabPath("KnifeReamer") as GameObject;
    }
    #endregion

    #region ChangeWeapon
    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        // Only a negative count refuses the switch, so zero rounds still allows it.
        if (BulletCurrent < 0)
        {
            return false;
        }
        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("Chainsaw_attk0001");
        // Tilts the weapon's parent to -20 degrees on z over 0.3 seconds as the equip pose.
        iTween.RotateTo(transform.parent.gameObject,
            iTween.Hash("islocal", true,
                        "x", 0,
                        "y", 0,
                        "z", -20f,
                        "time", 0.3f
                        ));
        return true;
    }
    #endregion

    #region CreateBullet
    private void Chainsawing()
    {
        // Returning here also ends the Invoke chain, because only AnimationShot schedules the next
        // strike.
        if (IsChange)
            return;
        GameObject bulletObject = Instantiate(BulletAsset) as GameObject;
        bulletObject.transform.parent = CharacterManager.Instance.transform;
        bulletObject.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0f);
        bulletObject.transform.localScale = new Vector3(1f, 1f, 1f);
        bulletObject.SetActive(true);
        BulletBase bullet = bulletObject.GetComponent<BulletBase>();
        // The turret's position is passed as the end point, so the hit object stays at the blade
        // instead of flying to the touch point.
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, Turret.position);
        mNumberAttack--;
        AnimationShot();
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        // IsVibrating stays set for the whole chain, from AnimationShot until VibratingFinish, so
        // calls made during a chain stop here.
        if (IsVibrating || IsReloading || BulletCurrent < 1)
            return;
        mNumberAttack = 10;
        
        if (CurrentCharacterType == CharacterType.PLAYER)
            if (posEnd != Vector2.zero)
                UpdateEulerAngles(posEnd);

        AudioManager.Instance.PlayWeaponAttackSound(WeaponType.CHAINSAW);
        CurrentAnimator.Play("Load");
        // StartShot runs once the "Load" clip finishes and clears this callback, so later clips do
        // not restart the chain.
        CurrentAnimator.AnimationCompleted = StartShot;
    }

    void StartShot(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        CurrentAnimator.AnimationCompleted = null;
        PlayAttackSound();
        Chainsawing();
    }


    #endregion

    #region Update
    /// <summary>
    /// Empty override, so the base class's per-frame Update logic does not run for this weapon.
    /// </summary>
    override public void Update()
    {

    }
    #endregion

    #region UpdateEulerAngles
    override public void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        // Aims in screen space by turning the weapon's world position into pixels and comparing it
        // with the target pixel. With the weapon at (100,100) and the target at (200,200), the
        // else branch gives atan2(-100,-100) = -135 degrees, plus 180, which is 45. A target at
        // (0,200) flips y to 180 and gives -atan2(-100,100) = 45.
        Vector3 posPixel = GameManager.Instance.gameCamera.WorldToScreenPoint(this.transform.position);
        if (posPixel.x > targetPosPixel.x)
        {
            transform.parent.eulerAngles = new Vector3(0, 180, transform.parent.eulerAngles.z);
            iTween.RotateTo(transform.parent.gameObject,
                iTween.Hash("islocal", true,
                            "x", 0,
                            "y", 0,
                            "z", -Mathf.Atan2(posPixel.y - targetPosPixel.y, posPixel.x - targetPosPixel.x) * Mathf.Rad2Deg,
                            "time", 0.4f
                            ));
        }
        else
        {
            transform.parent.eulerAngles = new Vector3(0, 0, transform.parent.eulerAngles.z);
            iTween.RotateTo(transform.parent.gameObject,
                iTween.Hash("islocal", true,
                            "x", 0,
                            "y", 0,
                            "z", Mathf.Atan2(posPixel.y - targetPosPixel.y, posPixel.x - targetPosPixel.x) * Mathf.Rad2Deg + 180,
                            "time", 0.4f
                            ));
        }
    }
    #endregion

    override protected void AnimationShot()
    {
        IsVibrating = true;
        // mNumberAttack starts at 10, and the strikes leave it at 9 down to 0, so the tenth strike
        // takes the else branch.
        if (mNumberAttack > 0)
        {
            CurrentAnimator.Play("Shot");
            if (mNumberAttack > 0)
            {
                Invoke("Chainsawing", 0.1f);
            }
        }
        else
        {
            // Reaching zero ends the chain. The cooldown timer is set, IsVibrating is released
            // after TimeToNextAttack, and the parent's x and z rotation are cleared while its
            // facing (y) is kept.
            ElapsedTimeToNextAttack = 2f;
            Invoke("VibratingFinish", TimeToNextAttack);
            transform.parent.eulerAngles = new Vector3(0, transform.parent.eulerAngles.y, 0);
            CurrentAnimator.Play("Down");
        }
    }


    protected void VibratingFinish()
    {
        IsVibrating = false;
    }

    #region ReloadAnimation
    public override void ReloadAnimation()
    {

    }
    #endregion

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();

    }
}
