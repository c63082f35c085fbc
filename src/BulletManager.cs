using UnityEngine;

/// <summary>
/// Keeps the shots in flight that their weapons registered; a shot leaves the list when it ends.
/// </summary>
public class BulletManager : MonoBehaviour
{
    public static BulletManager Instance { get; private set; }

    private BetterList<BulletBase> listBullet;
    public BetterList<BulletBase> ListBullet
    {
        get { return listBullet; }
    }

    void Awake()
    {
        Instance = this;
        listBullet = new BetterList<BulletBase>();
    }

    public void AddBulletList(BulletBase bullet)
    {
        listBullet.Add(bullet);
    }
}
