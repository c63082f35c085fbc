/*
 * Fires a laser shot from the "Eyes" child toward posEnd. CreateBullet instantiates the prefab
 * loaded in Init, places it at the eyes with z -0.1, plays the laser sound and registers the shot
 * with BulletManager. There are no ammo, reload or cooldown checks, so every call fires.
 */
using UnityEngine;
using System;

public class RobotLaser : WeaponBase
{
    private Transform eyes;

    public RobotLaser() : base() { }
    /// <summary>
    /// Read-only access to the eyes transform found in Init, the point each shot starts from.
    /// </summary>
    public Transform Eyes { get { return eyes; } }

    #region Init
    public override void Init(CharacterEntity character, WeaponType weaponType)
    {
        base.Init(character, weaponType);
        if (CurrentCharacterType == CharacterType.ENEMY)
        {
            Target = CharacterManager.Instance.player.transform;
        }
        eyes = Utilizer.FindChildByName(transform, "Eyes");
        BulletAsset = MyPrefabManager.GetCommonPrefabPath("LaserBullet") as GameObject;
        
    }
    #endregion

    #region CreateBullet
    /// <summary>
    /// Init must run first, because eyes and BulletAsset are set there.
    /// </summary>
    public override void CreateBullet(Vector2 posEnd)
    {
        GameObject bulletObject = Instantiate(BulletAsset) as GameObject;
        bulletObject.transform.parent = CharacterManager.Instance.transform;
        bulletObject.transform.position = new Vector3(eyes.position.x, eyes.position.y, -0.1f);
        bulletObject.transform.localScale = new Vector3(1f, 1f, 1f);
        bulletObject.SetActive(true);

        BulletBase bullet = bulletObject.GetComponent<BulletBase>();
        bullet.InitData(Attack, Speed, Range, Penetration, Diffusion, transform, posEnd);
        AudioManager.Instance.PlayWeaponAttackSound(WeaponType.ROBOT_LASER);

        if (bullet != null)
        {
            BulletManager.Instance.AddBulletList(bullet);
        }
    }
    #endregion
}
