/*
 * Knife weapon. Init points an enemy's weapon at the player, finds the Turret child and loads the
 * KnifeReamer prefab. Each CreateBullet then plays the Attack clip and the attack sound, and
 * instantiates one KnifeReamer object at the turret. It never calls the base CreateBullet or
 * AnimationShot, spends no round, and does not register the object with BulletManager.
 */
using UnityEngine;

public class Shield : WeaponBase
{
    public Shield()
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

        Turret = Utilizer.FindChildByName(transform, "Turret");
        BulletAsset = MyPrefabManager.GetCommonPrefabPath("KnifeReamer") as GameObject;
    }

    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        // A count of zero still passes, and only a negative count refuses the change.
        if (BulletCurrent < 0)
        {
            return false;
        }
		CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("knife_hit0001");

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        if (IsVibrating || IsReloading || BulletCurrent < 1)
        {
            return;
        }

        // A zero posEnd leaves the player's current facing unchanged.
        if (CurrentCharacterType == CharacterType.PLAYER && posEnd != Vector2.zero)
        {
            UpdateEulerAngles(posEnd);
        }

        CurrentAnimator.Play("Attack");

        PlayAttackSound();

        GameObject bulletObject = Instantiate(BulletAsset) as GameObject;
        bulletObject.transform.parent = CharacterManager.Instance.transform;
        bulletObject.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0);
        bulletObject.transform.localScale = new Vector3(1f, 1f, 1f);
        bulletObject.SetActive(true);
        BulletBase bullet = bulletObject.GetComponent<BulletBase>();
        // The bullet gets the turret's position as its end point, not posEnd.
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, Turret.position);
    }

    public override void UpdateEulerAngles(Vector3 targetPosPixel)
    {
        base.UpdateEulerAngles(targetPosPixel);
    }

    /// <summary>
    /// This is empty, so a reload on this weapon plays no reload sound or Reload clip.
    /// </summary>
    public override void ReloadAnimation()
    {
    }

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }
}
