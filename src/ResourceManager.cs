/// <summary>
/// Name of the scene that is running; each scene's manager sets it in Awake.
/// </summary>
public static class ResourceManager
{
    public static string CurrentLevelName { get; set; }
}
