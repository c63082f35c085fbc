using UnityEngine;

/// <summary>
/// The Shuriken weapon's star. It sticks in the fence or barrel it hits; the broken obstruction
/// removes it with RemoveBullet(null).
/// </summary>
public class ShurikenBullet : BulletBase
{
    protected override bool SticksInObstruction
    {
        get { return true; }
    }
}
