using UnityEngine;

/// <summary>
/// Lets scripts write transform.FindChildByName(name) for the search in Utilizer.FindChildByName.
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// Depth-first, the transform itself included; null when nothing has that name.
    /// </summary>
    public static Transform FindChildByName(this Transform target, string name)
    {
        return Utilizer.FindChildByName(target, name);
    }
}
