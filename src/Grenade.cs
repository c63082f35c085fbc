/*
 * Throws one grenade per accepted call. CreateBullet stores the target and plays "Shot", and Shot
 * spawns the grenade 0.4 seconds later so the release matches the throw clip. IsVibrating is
 * toggled rather than set, so the toggle in CreateBullet and the one scheduled at the end of Shot
 * must stay paired to bring it back to false. Each throw spends a round and, for the player,
 * updates the HUD.
 */
using UnityEngine;
using System;

public class Grenade : WeaponBase
{
    /// <summary>
    /// Holds the target between CreateBullet and the delayed Shot, because Invoke cannot pass
    /// arguments.
    /// </summary>
    private Vector2 mPosTarget = new Vector2();

    #region Grenade
    public Grenade()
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

        BulletAsset = MyPrefabManager.GetCommonPrefabPath("GrenadeBullet") as GameObject;
    }
    #endregion

    #region ChangeWeapon
    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        if (BulletCurrent < 0)
        {
            return false;
        }
        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("gred_throw0001");
        return true;
    }
    #endregion

    #region CreateBullet
    public override void CreateBullet(Vector2 posEnd)
    {
        if (IsVibrating || IsReloading || BulletCurrent < 1)
            return;

        if (CurrentCharacterType == CharacterType.PLAYER)
            UpdateEulerAngles(posEnd);

        // A call while the throw clip is playing is ignored, so only one throw is in flight at a
        // time.
        if (!CurrentAnimator.IsPlaying("Shot"))
        {
            mPosTarget = posEnd;
            CurrentAnimator.Play("Shot");
            // Toggles IsVibrating from false to true; the guard above has already ensured it was
            // false.
            AnimationShot();
            Invoke("Shot", 0.4f);
        }
    }

    void Shot()
    {
        // A pending switch cancels the throw without spending a round, and ChangeWeapon then
        // clears IsVibrating.
        if (IsChange)
            return;
        if (BulletCurrent >= 1)
        {
            BulletCurrent--;
            if (CurrentCharacterType == CharacterType.PLAYER)
                HUDManager.Instance.SetBulletCurrent(BulletCurrent);
        }
        PlayAttackSound();

        GameObject bulletObject = Instantiate(BulletAsset) as GameObject;
        bulletObject.transform.parent = CharacterManager.Instance.transform;
        // A z of -0.1 places the grenade just in front of the weapon.
        bulletObject.transform.position = new Vector3(transform.position.x, transform.position.y, -0.1f);
        bulletObject.transform.localScale = new Vector3(1f, 1f, 1f);
        bulletObject.SetActive(true);
        BulletBase bullet = bulletObject.GetComponent<BulletBase>();
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, mPosTarget);

        // The second toggle, which returns IsVibrating to false after TimeToNextAttack and allows
        // the next throw.
        Invoke("AnimationShot", TimeToNextAttack);
    }
    #endregion

    override protected void AnimationShot()
    {
        IsVibrating = !IsVibrating;
    }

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
