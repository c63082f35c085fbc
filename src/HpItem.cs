/*
 * A health pickup that, on reaching the live player, switches to its hp sprite, restores a random
 * amount of HP and then plays the rise-and-fade exit from BaseItem.
 */
using UnityEngine;
using System.Collections;

public class HpItem : BaseItem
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
        // The base call runs first, so the item is already parented to the player before the alive
        // check below.
        base.OnCollisionEnter(coll);

        if (coll.transform.tag.Equals("Player"))
        {
            // A dead player gets no HP, and the item stays attached without playing its exit.
            if (CharacterManager.Instance.player.CurrentActionType == ActionType.DIED || CharacterManager.Instance.player.CurrentHp <= 0)
                return;


            AudioManager.Instance.PlayEffectSound(SoundEffectType.ITEM);
            avatar.SetSprite("pu_hp");
            StartCoroutine(RecoveryHpForPlayer());
        }
    }

    IEnumerator RecoveryHpForPlayer()
    {
        if (CharacterManager.Instance.player.CurrentActionType == ActionType.DIED || CharacterManager.Instance.player.CurrentHp <= 0)
            yield break;

        StartCoroutine(GetItemEffect());

        // The roll is 0 to 9: 0 to 5 restore 25 HP, 6 to 8 restore 50 and 9 restores 100.
        int random = Random.Range(0, 10);

        if (random <= 5)
        {
            CharacterManager.Instance.player.RecoveryHp(25);
        }
        else
            if (random > 5 && random <= 8)
            {
                CharacterManager.Instance.player.RecoveryHp(50);
            }
            else
            {
                CharacterManager.Instance.player.RecoveryHp(100);
            }

        yield return null;
    }

    public override IEnumerator GetItemEffect()
    {


        StartCoroutine(base.GetItemEffect());
        yield return null;
    }
}
