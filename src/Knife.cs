/*
 * Makes one melee strike per accepted call by spawning a hit object at the "Turret" child, after
 * first turning toward the touch point for the player. No round is spent and nothing here sets
 * IsVibrating, so the strike rate follows how often CreateBullet is called.
 */
using UnityEngine;
using System;

public class Knife : WeaponBase
{

    #region Knife
    public Knife()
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
        // Only a negative count refuses the switch, so a knife with zero rounds can still be
        // drawn.
        if (BulletCurrent < 0)
        {
            return false;
        }
        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("knife_hit0001");
        return true;
    }
    #endregion

    #region CreateBullet
    public override void CreateBullet(Vector2 posEnd)
    {
        if (IsVibrating || IsReloading || BulletCurrent < 1)
            return;

        // A zero posEnd means no aim point was given, so the current angle is kept.
        if (CurrentCharacterType == CharacterType.PLAYER && posEnd != Vector2.zero)
            UpdateEulerAngles(posEnd);
        // This check comes after aiming, so the blade still turns toward the target even when a
        // pending switch cancels the strike.
        if (IsChange)
            return;
        // The clip restarts on every accepted call.
        CurrentAnimator.Play("Shot");
        PlayAttackSound();
        GameObject bulletObject = Instantiate(BulletAsset) as GameObject;
        bulletObject.transform.parent = CharacterManager.Instance.transform;
        bulletObject.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0f);
        bulletObject.transform.localScale = new Vector3(1f, 1f, 1f);
        bulletObject.SetActive(true);
        BulletBase bullet = bulletObject.GetComponent<BulletBase>();
        // The turret's position is passed as the end point, keeping the hit object at the blade.
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, Turret.position);
    }
    #endregion

    #region UpdateEulerAngles
    override public void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        base.UpdateEulerAngles(targetPosPixel);
    }
    #endregion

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
