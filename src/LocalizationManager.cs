using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Texts of the chosen language. Lives on the title scene and is kept across scene loads, since the
/// game scene's screens read their texts from it.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance { get; private set; }

    private TextGame textInGame;
    public TextGame TextInGame
    {
        get { return textInGame; }
    }

    void Awake()
    {
        // The title scene holding this object may load again; the first one stays.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// The machine's language; any language without texts counts as English.
    /// </summary>
    public LanguageType GetCurrentLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                return LanguageType.JAPANESE;
            case SystemLanguage.Chinese:
                return LanguageType.CHINESE;
            case SystemLanguage.Vietnamese:
                return LanguageType.VIETNAMESE;
            default:
                return LanguageType.ENGLISH;
        }
    }

    /// <summary>
    /// Loads Resources/Languages/&lt;LanguageType&gt;, a JSON object with one entry per TextGame field.
    /// </summary>
    public void SetLocalTextInGame(LanguageType languageType)
    {
        TextAsset textAsset = Resources.Load("Languages/" + languageType.ToString()) as TextAsset;
        textInGame = JsonConvert.DeserializeObject<TextGame>(textAsset.text);
    }
}
