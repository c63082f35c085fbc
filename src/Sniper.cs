/*
 * Sniper. Each accepted CreateBullet spends one round, fires one pooled bullet toward posEnd,
 * ejects a casing and registers the bullet with BulletManager. Shots are refused while vibrating,
 * reloading, empty or mid change. AnimationShot sets IsVibrating until TimeToNextAttack elapses,
 * which sets the gap between shots. ChangeWeapon clears the shot lock, plays the change-finish
 * clip and replays the reload clip if a reload is running.
 */
using UnityEngine;

public class Sniper : WeaponBase
{
    public Sniper()
        : base()
    {
    }

    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);

        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }

        // Hides a casing from an earlier shot; each shot replaces this reference with a new pooled
        // one.
        if (Cartouche != null)
        {
            Cartouche.gameObject.SetActive(false);
        }
        Turret = Utilizer.FindChildByName(transform, "Turret");
    }

    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        ChangeWeaponFinish();
        if (BulletCurrent < 0)
        {
            return false;
        }

        // A running Reload clip is stopped so the sprite can be set back to the first reload
        // frame.
        if (CurrentAnimator.IsPlaying("Reload"))
        {
            CurrentAnimator.Stop();
        }

		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("reload_sniper0001");
        if (IsReloading)
        {
            ReloadAnimation();
        }

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        // For enemies and hostages this starts an auto reload when the magazine is empty, before
        // the guards below drop the shot.
        base.CreateBullet(posEnd);
        if (IsVibrating || IsReloading || BulletCurrent < 1)
        {
            return;
        }

        // A shot during a weapon change spawns nothing and costs no ammo.
        if (IsChange)
        {
            return;
        }

        // The guard above already requires at least one round, so exactly one is spent here.
        if (BulletCurrent >= 1)
        {
            BulletCurrent--;
        }

        if (CurrentCharacterType == CharacterType.PLAYER)
        {
            HUDManager.Instance.SetBulletCurrent(BulletCurrent);
        }

        if (CurrentCharacterType == CharacterType.PLAYER)
        {
            UpdateEulerAngles(posEnd);
        }

        PlayAttackSound();

        AnimationShot();
        CartoucheAction();

        BulletBase bb = GameManager.Instance.bulletPrefab.Spawn();     
        bb.transform.parent = CharacterManager.Instance.transform;
        bb.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1f);
        bb.transform.localScale = new Vector3(1f, 1f, 1f);
        bb.gameObject.SetActive(true);
        bb.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, posEnd);

        if (bb != null)
        {
            BulletManager.Instance.AddBulletList(bb);
        }
    }

    public override void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        base.UpdateEulerAngles(targetPosPixel);
    }

    public override void ReloadAnimation()
    {
        base.ReloadAnimation();
    }

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }

    public override void CartoucheAction()
    {
        base.CartoucheAction();
    }
}
