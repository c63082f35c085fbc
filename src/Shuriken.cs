/*
 * Shuriken thrower. Each accepted CreateBullet spends one round and restarts the Shot clip from
 * its first frame. It then instantiates a ShurikenBullet prefab at the turret and registers it
 * with BulletManager. A throw does not call AnimationShot, so it never sets IsVibrating and the
 * TimeToNextAttack delay does not pace it. A reload has no sound or clip because ReloadAnimation
 * is empty.
 */
using UnityEngine;

public class Shuriken : WeaponBase
{
    public Shuriken()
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
        BulletAsset = MyPrefabManager.GetCommonPrefabPath("ShurikenBullet") as GameObject;
    }

    public override bool ChangeWeapon()
    {
        IsVibrating = false;
        if (BulletCurrent < 0)
        {
            return false;
        }

        CurrentAnimator.GetComponent<tk2dSprite>().SetSprite("shu_hand0001");

        return true;
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        // Lets an empty enemy or hostage start an auto reload before the guards below reject the
        // throw.
        base.CreateBullet(posEnd);
        if (IsVibrating || IsReloading || BulletCurrent < 1)
        {
            return;
        }

        // A weapon change cancels the throw before a round is spent.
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

        // Resetting before Play restarts the throw animation even while the previous one is still
        // running.
        CurrentAnimator.StopAndResetFrame();
        CurrentAnimator.Play("Shot");
        PlayAttackSound();

        GameObject bullet = Instantiate(BulletAsset) as GameObject;
        bullet.transform.parent = CharacterManager.Instance.transform;
        bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, 0);
        bullet.transform.localScale = new Vector3(1f, 1f, 1f);
        bullet.SetActive(true);
        BulletBase bb = bullet.GetComponent<BulletBase>();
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

    /// <summary>
    /// This is empty, so an auto reload only waits ReloadTime and then refills, with no sound or
    /// animation.
    /// </summary>
    public override void ReloadAnimation()
    {
    }

    public override void HandleWhenPlayerDied()
    {
        base.HandleWhenPlayerDied();
    }
}
