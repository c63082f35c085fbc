/*
 * A pickup that, on reaching the player, raises the saved level of one randomly chosen active
 * weapon that is below the cap. It then reloads that weapon's data on the player and plays a HUD
 * effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelUpItem : BaseItem
{
    tk2dSprite avatar;

    public override void Init(Transform parent)
    {
        base.Init(parent);

        avatar = GetComponent<tk2dSprite>();
        rigidbody.useGravity = true;
    }

    public override void GetShoot()
    {
        base.GetShoot();
    }

    public override void OnCollisionEnter(Collision coll)
    {
        base.OnCollisionEnter(coll);

        if (coll.transform.tag.Equals("Player"))
        {
            AudioManager.Instance.PlayEffectSound(SoundEffectType.ITEM);
            avatar.SetSprite("pu_lvup");
            StartCoroutine(LevelUpCurrentWeapon());
        }
    }

    IEnumerator LevelUpCurrentWeapon()
    {
        StartCoroutine(GetItemEffect());

        int[] listActivedWeapon = SaveManager.MyProfile.ListActiveWeapon;

        ArrayList nonMaxWeaponTypes = new ArrayList();
        ArrayList nonMaxSlots = new ArrayList();
        for (int i = 0; i < listActivedWeapon.Length; i++)
        {
            // Slots holding -1 are skipped. For example, slots [3, -1, 7] with type 7 at LevelMax
            // leave only type 3, from slot 0, as a candidate.
            if (listActivedWeapon[i] > -1 && SaveManager.MyProfile.GetLevel((WeaponType)listActivedWeapon[i]) < WeaponDataTemp.LevelMax)
            {
                nonMaxWeaponTypes.Add(listActivedWeapon[i]);
                // The slot index stored beside each type is later used to index the player's
                // WeaponList and passed to the HUD.
                nonMaxSlots.Add(i);
            }

        }

        // When every active weapon is already at the cap, only the pickup's exit effect plays.
        if (nonMaxWeaponTypes.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so every candidate index is valid.
            int weaponLUIndex = Random.Range(0, nonMaxWeaponTypes.Count);
            WeaponType weaponType = (WeaponType)(int)nonMaxWeaponTypes[weaponLUIndex];
            int newLevel = SaveManager.MyProfile.GetLevel(weaponType) + 1;

            SaveManager.MyProfile.SetLevel(newLevel, weaponType);
            int index = (int)nonMaxSlots[weaponLUIndex];
            WeaponBase weapon = (WeaponBase)CharacterManager.Instance.player.WeaponList[index];
            weapon.InitData(WeaponDataTemp.GetWeaponData(weaponType));

            HUDManager.Instance.PlayLevelUpWeaponEffect(index, weapon);
        }

        yield return null;
    }

    public override IEnumerator GetItemEffect()
    {
        StartCoroutine(base.GetItemEffect());
        yield return null;
    }
}
