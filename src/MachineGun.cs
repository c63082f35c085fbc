/*
 * Fires bursts. CreateBullet records the aim point and resets the shot count, then MultiBullet
 * fires one pooled bullet and re-invokes itself every timeDelay until the burst size is reached:
 * four shots for players and hostages, three for enemies. AnimationShot holds IsVibrating true
 * throughout and schedules VibratingFinish only once the burst count is reached, which blocks a
 * new burst until then. The fields posY, mPosTarget and countBullet carry the burst state between
 * the invoked calls.
 */
using UnityEngine;
using System;

public class MachineGun : WeaponBase
{
    /// <summary>
    /// Y of the original aim point, kept so each shot's random offset starts from the same base
    /// instead of adding up.
    /// </summary>
    private float posY = 0f;
    private Vector2 mPosTarget;
    /// <summary>
    /// Shots fired in the current burst, compared against 4 or 3 in MultiBullet and AnimationShot.
    /// </summary>
    private int countBullet = 0;
    private float timeDelay = 0.1f;

    #region MachineGun
    public MachineGun()
        : base()
    { }
    #endregion

    #region Init
    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);
        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }
        if (Cartouche != null)
            Cartouche.gameObject.SetActive(false);
        Turret = Utilizer.FindChildByName(transform, "Turret");
    }
    #endregion

    #region ChangeWeapon
    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        // Clears switch state before the ammo check, so it runs even when the switch is refused.
        ChangeWeaponFinish();
        
        if (BulletCurrent < 0)
        {
            return false;
        }

        if (CurrentAnimator.IsPlaying("Reload"))
        {
            CurrentAnimator.Stop();
        }
        
        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("reload_ak0001");
        
        // A reload interrupted by the switch is started again.
        if (IsReloading)
        {
            ReloadAnimation();
        }
        return true;
    }
    #endregion

    #region CreateBullet
    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);
        if (IsVibrating || IsReloading || BulletCurrent < 1)
            return;

        if (CurrentCharacterType == CharacterType.PLAYER)
            UpdateEulerAngles(posEnd);

        PlayAttackSound();
        posY = posEnd.y;
        mPosTarget = posEnd;
        countBullet = 0;
        // With countBullet at 0, this call only sets IsVibrating and restarts the clip; the
        // release is scheduled later in the burst.
        AnimationShot();
        MultiBullet();
    }

    void MultiBullet()
    {
        if (IsChange)
            return;
        // With no round left, the shot is retried after timeDelay without counting, so the burst
        // waits for ammo.
        if (BulletCurrent >= 1)
            BulletCurrent--;
        else
        {
            Invoke("MultiBullet", timeDelay);
            return;
        }
        countBullet++;

        // Spreads each shot vertically: an aim y of 2.0 gives a target y between 1.25 and 2.75.
        mPosTarget.y = posY + UnityEngine.Random.Range(-0.75f, 0.75f);
        BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn();
        bullet.transform.parent = CharacterManager.Instance.transform;
        bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1f);
        bullet.transform.localScale = new Vector3(1f, 1f, 1f);
        bullet.gameObject.SetActive(true);
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, mPosTarget);
        AnimationShot();
        if (bullet != null)
        {
            BulletManager.Instance.AddBulletList(bullet);
        }
        if (CurrentCharacterType == CharacterType.PLAYER)
            HUDManager.Instance.SetBulletCurrent(BulletCurrent);

        CartoucheAction();
        
        // For the player, counts 1, 2 and 3 schedule another call and count 4 stops the burst;
        // enemies stop at 3.
        if (CurrentCharacterType == CharacterType.PLAYER && countBullet < 4 || CurrentCharacterType == CharacterType.HOSTAGE && countBullet < 4)
        {
            Invoke("MultiBullet", timeDelay);
        }
        else if (CurrentCharacterType == CharacterType.ENEMY && countBullet < 3)
        {
            Invoke("MultiBullet", timeDelay);
        }
    }
    #endregion

    override protected void AnimationShot()
    {
        IsVibrating = true;
        ElapsedTimeToNextAttack = 0f;
        animShot.Play("Shot", -1, 0f);
        // Runs after countBullet is incremented, so the last shot of a burst is the one that
        // schedules the cooldown release.
        if (countBullet >= 4 || (CurrentCharacterType == CharacterType.ENEMY && countBullet >= 3))
        {
            Invoke("VibratingFinish", TimeToNextAttack);
        }
    }

    #region UpdateEulerAngles
    override public void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        base.UpdateEulerAngles(targetPosPixel);
    }
    #endregion

    #region ReloadAnimation
    override public void ReloadAnimation()
    {
        base.ReloadAnimation();
    }

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }
    #endregion

    #region CartoucheAction
    public override void CartoucheAction()
    {
        base.CartoucheAction();
    }
    #endregion
}
