/*
 * Shotgun. Each accepted CreateBullet spends one round, fires five pooled bullets fanned
 * vertically around the aim point, and ejects a casing. The base CreateBullet runs first so that
 * an empty enemy starts an auto reload. The IsVibrating, IsReloading and IsChange guards then
 * reject the shot. AnimationShot sets IsVibrating again until TimeToNextAttack passes, which paces
 * the fire rate. ChangeWeapon replays the reload clip if a reload is still in progress.
 */
using UnityEngine;

public class ShotGun : WeaponBase
{
    /// <summary>
    /// Holds the aim y, because the loop rewrites posEnd.y for each pellet.
    /// </summary>
    private float posY;

    public ShotGun()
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

        // Hides a casing from an earlier spawn; CartoucheAction replaces this reference on each
        // shot.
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

        // The Reload clip is stopped so the sprite can be set back to its first reload frame. A
        // reload still in progress is then played again from the start.
        if (CurrentAnimator.IsPlaying("Reload"))
        {
            CurrentAnimator.Stop();
        }
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("shotgun_reload0001");
        if (IsReloading)
        {
            ReloadAnimation();
        }

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);
        if (IsVibrating || IsReloading || BulletCurrent < 1)
        {
            return;
        }

        // A shot made mid weapon change is cancelled before a round is spent.
        if (IsChange)
        {
            return;
        }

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

        posY = posEnd.y;

        // i runs from -2 to 2, giving five targets 2.5 units apart. Aiming at y 10 gives 5, 7.5,
        // 10, 12.5 and 15, and all five cost a single round.
        for (int i = -2; i < 3; i++)
        {
            posEnd.y = posY + i * 2.5f;
            BulletBase bullet = GameManager.Instance.bulletPrefab.Spawn();
            bullet.transform.parent = CharacterManager.Instance.transform;
            bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1f);
            bullet.transform.localScale = new Vector3(1f, 1f, 1f);
            bullet.gameObject.SetActive(true);
            bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, posEnd);

            // The bullet has already been used above, so a null pool result would fail before reaching
            // this check.
            if (bullet != null)
            {
                BulletManager.Instance.AddBulletList(bullet);
            }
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
