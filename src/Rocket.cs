/*
 * Fires one rocket per accepted call and manages mBulletImage, the loaded-rocket image. Firing and
 * reloading hide the image, and Update shows it again once the weapon is idle, not reloading and
 * has ammo. Whenever a Target is set, Update also turns the weapon's parent every frame to face
 * the player with a 30 degree offset. The player's aim comes from the vector Util.BallisticVel
 * returns, and ChangeWeapon shows the image again if a reload clip was cut off.
 */
using UnityEngine;
using System;

public class Rocket : WeaponBase
{

    /// <summary>
    /// Image of the loaded rocket. Init does not look it up, so it must be assigned before Update,
    /// ChangeWeapon, CreateBullet or ReloadAnimation run.
    /// </summary>
    public GameObject mBulletImage;

    #region Rocket
    public Rocket()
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
        if (Cartouche != null)
            Cartouche.gameObject.SetActive(false);

        Turret = Utilizer.FindChildByName(transform, "Turret");
        BulletAsset = MyPrefabManager.GetCommonPrefabPath("RocketBullet") as GameObject;
    }
    #endregion

    #region ChangeWeapon
    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        ChangeWeaponFinish();
        if (BulletCurrent < 0)
        {
            return false;
        }
        if (CurrentAnimator.IsPlaying("Reload"))
        {
            // Stopping a reload clip partway shows the rocket again, because the reload had hidden
            // it.
            CurrentAnimator.Stop();
            mBulletImage.SetActive(true);
        }
        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("rocket_reload0001");
        if (IsReloading)
        {
            ReloadAnimation();
        }
        return true;
    }
    #endregion

    #region Update
    public override void Update()
    {
        base.Update();

        // IsVibrating stays set during the firing cooldown, so the rocket reappears only once
        // firing is allowed again.
        if (!IsReloading && !mBulletImage.activeSelf && !IsVibrating && BulletCurrent > 0)
        {
            mBulletImage.SetActive(true);
        }

        if (Target != null)
        {
            // Both branches take the angle from the player's position and add 30 degrees; the else
            // branch adds a further 180.
            if (transform.parent.position.x > Target.position.x)
            {
                transform.parent.eulerAngles = new Vector3(0,
                    180,
                    -Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
                    transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 30);
            }
            else
            {
                transform.parent.eulerAngles = new Vector3(0,
                    180,
                    Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
                     transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 180 + 30);
            }
        }
    }
    #endregion

    #region CreateBullet
    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);
        if (IsVibrating || IsReloading || BulletCurrent < 1)
            return;
        // A weapon change cancels the shot before a rocket is spent.
        if (IsChange)
            return;
        if (BulletCurrent >= 1)
        {
            BulletCurrent--;
        }
        if (CurrentCharacterType == CharacterType.PLAYER)
            HUDManager.Instance.SetBulletCurrent(BulletCurrent);
        if (CurrentCharacterType == CharacterType.PLAYER)
            UpdateEulerAngles(Util.BallisticVel(posEnd, transform.position));
        PlayAttackSound();
        AnimationShot();
        // Hides the loaded rocket until Update shows it again.
        mBulletImage.SetActive(false);
        GameObject bulletObject = Instantiate(BulletAsset) as GameObject;
        bulletObject.transform.parent = CharacterManager.Instance.transform;
        bulletObject.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1f);
        bulletObject.transform.localScale = new Vector3(1f, 1f, 1f);
        BulletBase bullet = bulletObject.GetComponent<BulletBase>();
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, posEnd);
        // Activated only after InitData, unlike the other weapons, so the bullet's data is set
        // before it becomes active.
        bulletObject.SetActive(true);
    }
    #endregion

    #region UpdateEulerAngles
    override public void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        // For a leftward vector the absolute values are used, so (-3, 4) and (3, 4) both give
        // atan2(4, 3) = 53.13 degrees, while (3, -4) gives -53.13.
        if (targetPosPixel.x < 0)
            transform.parent.localEulerAngles =
                new Vector3(
                0, 0,
                Mathf.Atan2(Mathf.Abs(targetPosPixel.y), Mathf.Abs(targetPosPixel.x)) * Mathf.Rad2Deg

                );
        else
            transform.parent.localEulerAngles =
                new Vector3(
                0, 0,
                Mathf.Atan2(targetPosPixel.y, targetPosPixel.x) * Mathf.Rad2Deg

                );
    }
    #endregion

    #region ReloadAnimation
    override public void ReloadAnimation()
    {
        // Hides the loaded rocket for the reload; Update shows it again once IsReloading is false.
        mBulletImage.SetActive(false);
        base.ReloadAnimation();

    }
    #endregion

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }
}
