/*
 * Holds the four combat stats a weapon card displays: magazine size, time between attacks, attack
 * damage and reload time. They are plain get/set properties that WeaponInfo fills from weapon
 * data.
 */
using UnityEngine;

public class WeaponStatus : MonoBehaviour 
{
    private int mBulletMax;
    private float mTimeToNextAttack;
    private int mAttack;
    private float mReloadTime;

    public int BulletMax
    {
        get { return mBulletMax; }
        set { this.mBulletMax = value; }
    }

    public float TimeToNextAttack
    {
        get { return mTimeToNextAttack; }
        set { this.mTimeToNextAttack = value; }
    }

    public int Attack
    {
        get { return mAttack; }
        set { this.mAttack = value; }
    }

    public float ReloadTime
    {
        get { return mReloadTime; }
        set { this.mReloadTime = value; }
    }
}
