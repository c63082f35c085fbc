using UnityEngine;

/// <summary>
/// The run's background layers: scrolled by the game camera as the runner moves on, tinted with the
/// saved colour filter when a run starts.
/// </summary>
public class BackgroundManager : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Farthest layer first; each nearer layer scrolls one step faster, for depth.
    /// </summary>
    public UITexture[] layers;

    public static BackgroundManager Instance { get; private set; }
    #endregion

    #region Implement
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shifts each layer's texture coordinates; offset is a share of the texture's width, which
    /// wraps around.
    /// </summary>
    public void MoveAll(float offset)
    {
        for (int i = 0; i < layers.Length; i++)
        {
            Rect uv = layers[i].uvRect;
            uv.x += offset * (i + 1);
            layers[i].uvRect = uv;
        }
    }

    /// <summary>
    /// Reads the filter from the settings, not Util.CurrentColor, because the in-game settings dialog
    /// saves there without updating Util's copy. Each layer keeps its own alpha.
    /// </summary>
    public void SetColor()
    {
        Color color = SaveManager.MySettings.ColorFilter;
        for (int i = 0; i < layers.Length; i++)
        {
            color.a = layers[i].color.a;
            layers[i].color = color;
        }
    }
    #endregion
}
