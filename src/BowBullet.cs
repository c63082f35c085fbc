using UnityEngine;

/// <summary>
/// The Bow's arrow, thrown on a ballistic path by a Rigidbody that uses gravity. It sticks in the
/// fence or barrel it hits, which calls DeleteBow when it breaks.
/// </summary>
public class BowBullet : BulletBase
{
    protected override bool SticksInObstruction
    {
        get { return true; }
    }

    public void DeleteBow()
    {
        RemoveBullet(null);
    }
}
