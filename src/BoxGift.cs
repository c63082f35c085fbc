/*
 * Pickup box. When it touches a piece named MeshPiece, it clears its drag so it falls freely. When
 * it touches an object tagged Player, it spawns a toy at its own spot, plays the item sound, adds
 * 1000 times LevelStage to the money and destroys itself.
 */
using UnityEngine;

public class BoxGift : MonoBehaviour {

    public virtual void OnCollisionEnter(Collision coll)
    {
        if (coll.transform.name.Equals("MeshPiece"))
        {
            if (rigidbody.drag != 0)
            {
                rigidbody.drag = 0;
            }
        }
        else if (coll.transform.tag.Equals("Player"))
        {
            GameObject giftPrefab = MyPrefabManager.GetCommonPrefabPath("Toys") as GameObject;
            GameObject gift = Instantiate(giftPrefab) as GameObject;
            gift.transform.parent = transform.parent;
            gift.transform.localPosition = transform.localPosition;
            // Random.Range with int arguments excludes the upper bound, so the sprite is one of
            // toy_1 to toy_4.
            gift.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("toy_" + Random.Range(1, 5));
            gift.SetActive(true);
			AudioManager.Instance.PlayEffectSound(SoundEffectType.ITEM);

			GameManager.Instance.Money += GameManager.Instance.LevelStage * 1000;
            Destroy(gameObject);
        }
    }
}
