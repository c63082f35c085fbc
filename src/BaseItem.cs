/*
 * A pickup that drifts down under a parachute, lands, attaches to the player on contact and then
 * rises and fades out. Init must run first: it caches the parachute child and its alpha, scale and
 * position tweens, which OnCollisionEnter starts on the first ground contact. When the scale tween
 * finishes, DeleteParachute removes the parachute. Subclasses add their reward in the
 * player-contact branch and call GetItemEffect to finish.
 */
using UnityEngine;
using System.Collections;

public class BaseItem : MonoBehaviour
{
    TweenAlphaTk2d tweenAlphaEffect;
    TweenAlphaTk2d tweenAlphaParachute;
    TweenScale tweenScaleParachute;
    TweenPosition tweenPositionParachute;

    GameObject parachute;

    public GameObject Parachute
    {

        get { return parachute; }
        set { parachute = value; }
    }


    public virtual void Init(Transform parent)
    {
        parachute = Utilizer.FindChildByName(transform, "Parachute").gameObject;

        tweenAlphaParachute = parachute.GetComponent<TweenAlphaTk2d>();
        tweenScaleParachute = parachute.GetComponent<TweenScale>();
        tweenPositionParachute = parachute.GetComponent<TweenPosition>();

        tweenAlphaEffect = GetComponent<TweenAlphaTk2d>();

        // The delegate is bound by method name, so renaming DeleteParachute would leave the
        // parachute in place after its tween.
        tweenScaleParachute.onFinished.Add(new EventDelegate(this, "DeleteParachute"));
    }


    public virtual void GetShoot()
    {
    }

    public virtual IEnumerator GetItemEffect()
    {
        transform.GetComponent<BoxCollider>().enabled = false;
        transform.localEulerAngles = Vector2.zero;
        // Freezing the body and turning off gravity keep physics from working against the iTween
        // move below.
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        rigidbody.useGravity = false;

        // The item rises 7 local units over 0.5 s, which matches the wait before Destroy.
        Hashtable option = iTween.Hash("y", transform.localPosition.y + 7, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true);

        iTween.MoveTo(gameObject, option);

        tweenAlphaEffect.enabled = true;

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }


    public virtual void OnCollisionEnter(Collision coll)
    {
        if (coll.transform.name.Equals("MeshPiece"))
        {
            if (rigidbody.drag != 0)
            {
                // Drag is set to zero here, so this branch and the parachute tweens run only on
                // the first ground contact.
                rigidbody.drag = 0;

                if (parachute != null && !tweenScaleParachute.enabled)
                {
                    tweenAlphaParachute.enabled = true;
                    tweenScaleParachute.enabled = true;
                    tweenPositionParachute.enabled = true;
                }
            }
        }
        else if (coll.transform.tag.Equals("Player"))
        {
            Destroy(Parachute);
            // Parenting to the player carries the item along while a subclass plays its effect.
            transform.parent = coll.transform;
            transform.position = coll.transform.position;
        }
    }

    public void DeleteParachute()
    {
        if (parachute != null)
        {
            Destroy(parachute);
            parachute = null;

        }
    }
}
