/*
 * Tank turret. Update turns the parent toward the player with a 40 degree offset, and CreateBullet
 * instantiates a TankBullet prefab at the turret. CreateBullet has no ammo, vibrating or change
 * guard and spends no round. AnimationShot adds the tk2d Shoot clip before the base shot handling.
 */
using UnityEngine;

public class TankRocket : WeaponBase
{
    public TankRocket()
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
        BulletAsset = MyPrefabManager.GetCommonPrefabPath("TankBullet") as GameObject;

    }

    public override bool ChangeWeapon()
    {
        // The base is skipped, so the Weapon_Idle bus is not stopped on a change.
        return true;
    }

    public override void Update()
    {
        // For enemies the base turns the parent toward Target, and the lines below overwrite that
        // rotation every frame.
        base.Update();

        if (Target != null)
        {
            // The angle is measured to the player's position. With the player at (-3, 0) from the
            // parent, this branch runs, atan2(0, 3) is 0 and z becomes 40.
            if (transform.parent.position.x > Target.position.x)
            {
                transform.parent.eulerAngles = new Vector3(0f, 180f, -Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
                    transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 40f);
            }
            else
            {
                transform.parent.eulerAngles = new Vector3(0f, 180f, Mathf.Atan2(transform.parent.position.y - CharacterManager.Instance.player.transform.position.y,
                        transform.parent.position.x - CharacterManager.Instance.player.transform.position.x) * Mathf.Rad2Deg + 180f + 40f);
            }
        }
    }

    public override void CreateBullet(Vector2 posEnd)
    {
        base.CreateBullet(posEnd);

        PlayAttackSound();

        AnimationShot();

        GameObject bullet = Instantiate(BulletAsset) as GameObject;
        bullet.transform.parent = CharacterManager.Instance.transform;
        bullet.transform.position = new Vector3(Turret.position.x, Turret.position.y, -0.1f);
        bullet.transform.localScale = new Vector3(1f, 1f, 1f);

        BulletBase bb = bullet.GetComponent<BulletBase>();
        bb.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, posEnd);

        // The object is activated only after InitData has set up the bullet.
        bullet.SetActive(true);
    }

    protected override void AnimationShot()
    {
        CurrentAnimator.Play("Shoot");
        base.AnimationShot();
    }
}
