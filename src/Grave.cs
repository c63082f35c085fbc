/*
 * Grave that freezes all rigidbody motion once it touches an object named MeshPiece.
 */
using UnityEngine;

public class Grave : MonoBehaviour {

    public virtual void OnCollisionEnter(Collision coll)
    {
        if (coll.transform.name.Equals("MeshPiece"))
        {
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
    }
}
