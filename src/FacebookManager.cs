using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Facebook sign-in, the friends' score list and posting the best distance. Lives on the title scene
/// and is kept across scene loads, since the menu, the ranking and a finished run call it.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public enum TypeAction
    {
        NoAction,
        GetListScores,
        CreateOrUpdateScore
    }

    public static FacebookManager Instance { get; private set; }

    /// <summary>
    /// The request in progress. It stays set after the answer, because the title screen keeps its
    /// ranking wait timer running while it reads GetListScores, and resets it itself.
    /// </summary>
    public TypeAction CurrentTypeAction { get; set; }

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
    /// Initialises the SDK, then signs in and fetches the scores.
    /// </summary>
    public void Init()
    {
        FB.Init(OnInitComplete);
    }

    private void OnInitComplete()
    {
        LoginFB(TypeAction.GetListScores);
    }

    public void LoginFB(TypeAction typeAction)
    {
        CurrentTypeAction = typeAction;
        // publish_actions is needed to post the score.
        FB.Login("public_profile,user_friends,publish_actions", OnLoginComplete);
    }

    private void OnLoginComplete(FBResult result)
    {
        if (result.Error != null || !FB.IsLoggedIn)
        {
            HandleError(result);
            return;
        }
        // Later starts sign in by themselves from the title screen.
        SaveManager.MyProfile.AllowLogUseFB = true;
        CallFBAPI(CurrentTypeAction);
    }

    /// <summary>
    /// Used when already signed in: checks that the session still answers before the request.
    /// </summary>
    public void GetPermissions(TypeAction typeAction)
    {
        CurrentTypeAction = typeAction;
        FB.API("/me/permissions", HttpMethod.GET, OnGetPermissionsComplete);
    }

    private void OnGetPermissionsComplete(FBResult result)
    {
        if (result.Error != null)
        {
            HandleError(result);
            return;
        }
        CallFBAPI(CurrentTypeAction);
    }

    public void CallFBAPI(TypeAction typeAction)
    {
        CurrentTypeAction = typeAction;
        switch (typeAction)
        {
            case TypeAction.GetListScores:
                FB.API("/" + FB.AppId + "/scores", HttpMethod.GET, OnGetListScoresComplete);
                break;
            case TypeAction.CreateOrUpdateScore:
                Dictionary<string, string> formData = new Dictionary<string, string>();
                formData["score"] = SaveManager.MyProfile.Score.ToString();
                FB.API("/me/scores", HttpMethod.POST, OnCreateOrUpdateScoreComplete, formData);
                break;
        }
    }

    /// <summary>
    /// Fills SaveManager.ListScore in place, best first, and rebuilds the ranking, which also places
    /// the map markers. On the title screen there is no ranking yet; the menu builds it from the list.
    /// </summary>
    private void OnGetListScoresComplete(FBResult result)
    {
        if (result.Error != null)
        {
            HandleError(result);
            return;
        }
        ListScores scores = JsonConvert.DeserializeObject<ListScores>(result.Text);
        SaveManager.ListScore.Clear();
        if (scores.data != null)
        {
            SaveManager.ListScore.AddRange(scores.data);
        }
        SaveManager.ListScore.Sort((a, b) => b.score.CompareTo(a.score));
        if (RankingTable.Instance != null)
        {
            RankingTable.Instance.CreateListRankingPlayer(0);
        }
    }

    private void OnCreateOrUpdateScoreComplete(FBResult result)
    {
        if (result.Error != null)
        {
            HandleError(result);
            return;
        }
        Debug.Log("Score posted: " + result.Text);
    }

    private void HandleError(FBResult result)
    {
        Debug.Log("Facebook " + CurrentTypeAction + " failed: " + result.Error);
        if (RankingTable.Instance != null)
        {
            RankingTable.Instance.HandleError();
        }
    }

    /// <summary>
    /// Asks for the user's profile picture at that size and shows it on the texture; a failed answer
    /// leaves the texture as it was.
    /// </summary>
    public void GetAvartarById(string id, UITexture texture, int width, int height)
    {
        FB.API("/" + id + "/picture?width=" + width + "&height=" + height, HttpMethod.GET, result =>
        {
            if (result.Error != null)
            {
                Debug.Log("Facebook picture of " + id + " failed: " + result.Error);
                return;
            }
            texture.mainTexture = result.Texture;
        });
    }
}
