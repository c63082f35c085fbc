/*
 * Fires a single pooled bullet per accepted call. It spends a round, updates the HUD and aim for
 * the player, plays the sound, shot animation and cartridge effects, then places the bullet at the
 * "Turret" child and registers it with BulletManager. ChangeWeapon clears IsVibrating and switch
 * state, stops an unfinished reload clip, and restarts reloading if one was in progress.
 */
using UnityEngine;
using System;

public class Pistol : WeaponBase
{
    #region Pistol
    public Pistol()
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
        // Searches under MyTransform, the same transform passed as the shooter to InitData below.
        Turret = Utilizer.FindChildByName(MyTransform, "Turret");
    }
    #endregion

    #region ChangeWeapon
    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        ChangeWeaponFinish();
        // Only a negative count refuses the switch, so the pistol can still be drawn with zero
        // rounds.
        if (BulletCurrent < 0)
        {
            return false;
        }
        if (CurrentAnimator.IsPlaying("Reload"))
        {
            CurrentAnimator.Stop();
        }
        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("reload_pistol0001");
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
        if (IsVibrating || IsReloading)
            return;
        // A shot during a pending weapon switch is cancelled before a round is spent.
        if (IsChange)
            return;
        // Same as BulletCurrent >= 1; with zero rounds nothing is spent and no bullet is made.
        if (BulletCurrent - 1 >= 0)
        {
            BulletCurrent--;
        }
        else
        {
            return;
        }
        if (CurrentCharacterType == CharacterType.PLAYER)
            HUDManager.Instance.SetBulletCurrent(BulletCurrent);
        if (CurrentCharacterType == CharacterType.PLAYER)
            UpdateEulerAngles(posEnd);
       
        PlayAttackSound();
        // Runs before the bullet is spawned, right after a round is spent.
        AnimationShot();
        CartoucheAction();
        BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn();
        bullet.transform.parent = CharacterManager.Instance.transform;
        // Spawns at the muzzle with z -0.1, in front of the weapon, and aims at the raw posEnd
        // with no spread.
        bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1f);
        bullet.transform.localScale = new Vector3(1f, 1f, 1f);
        bullet.gameObject.SetActive(true);
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, MyTransform, posEnd);
        if (bullet != null)
        {
            BulletManager.Instance.AddBulletList(bullet);
        }
    }
    #endregion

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
    #endregion

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }

    #region CartoucheAction
    public override void CartoucheAction()
    {
        base.CartoucheAction();
    }
    #endregion
}
