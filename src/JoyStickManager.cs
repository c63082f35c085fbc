/*
 * Records whether the joystick is held through OnPress and OnRelease, and recentres the stick on
 * release. CalRange returns a point's planar distance from the origin, ignoring z.
 */
using UnityEngine;

public class JoyStickManager : MonoBehaviour
{
    public Transform mStick;
    public bool selected;
    public float range;

    public void OnPress()
    {
        selected = true;
    }

    void Update()
    {
        if (selected)
        {
        }
    }

    public void OnRelease()
    {
        selected = false;
        mStick.localPosition = Vector3.zero;
    }

    public virtual float CalRange(Vector3 posFinish)
    {
        return Mathf.Sqrt(posFinish.x * posFinish.x + posFinish.y * posFinish.y);
         
    }


}
