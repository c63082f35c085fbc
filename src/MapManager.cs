using UnityEngine;
using System.Collections.Generic;


public class MapManager : MonoBehaviour {

    List<PlayerWithScore> listScoreMap;
    BetterList<GameObject> listRankingPlayer;

    PlayerWithScore nearestScore;
    public static MapManager Instance { get; private set; }
    private BetterList<Transform> listObstructions;
    public BetterList<Transform> ListObstructions
    {
        get { return listObstructions; }
    }
    private int nearestScoreIndex;

    GameObject scoreMapAsset;

    void Awake()
    {
        Instance = this;
        listRankingPlayer = new BetterList<GameObject>();
        listScoreMap = new List<PlayerWithScore>();
		listObstructions = new BetterList<Transform> ();
    }

    /// <summary>
    /// Set by InitData once scores are loaded; DoUpdate does nothing until then.
    /// </summary>
    bool isGotListScoreMap;

    int sizeOfListScores;
    
    public void Init()
    {
        
        scoreMapAsset = MyPrefabManager.GetCommonPrefabPath("ScoreMap") as GameObject;
        
    }

    public void InitData()
    {
        if (SaveManager.ListScore.Count > 0)
        {
            ClearScoreMap();
            List<PlayerWithScore> _list = SaveManager.ListScore;
            foreach (PlayerWithScore _item in _list)
            {
                listScoreMap.Add(_item);
            }
            isGotListScoreMap = true;
            sizeOfListScores = listScoreMap.Count;
            // Starts one past the end so the first CreateScoreMap decrements to the last entry.
            nearestScoreIndex = sizeOfListScores;
            if (CharacterManager.Instance.player.CurrentActionType != ActionType.DIED)
            {
                // No marker is created if the runner is already dead.
                CreateScoreMap();
            }
        }
    }

    public void DoUpdate()
    {
        if (!isGotListScoreMap)
            return;

    }

    /// <summary>
    /// Each call steps one entry toward the front of the list; once the index falls below zero it
    /// returns without creating anything.
    /// </summary>
    public void CreateScoreMap()
    {
        if (nearestScoreIndex <= sizeOfListScores && nearestScoreIndex >= 0)
        {
            nearestScoreIndex--;
        }

        if (nearestScoreIndex < 0)
            return;
        nearestScore = listScoreMap[nearestScoreIndex];

        GameObject scoreMap = Instantiate(scoreMapAsset) as GameObject;
        scoreMap.transform.parent = GameManager.Instance.gameCamera.transform; ;
        // Spawned at the right edge, half screen height, parented to the camera so it moves with
        // the view.
        scoreMap.transform.position = GameManager.Instance.gameCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0));

        ScoreMap _sm = scoreMap.GetComponent<ScoreMap>();
        _sm.Init(nearestScore, this);

        listRankingPlayer.Add(_sm.gameObject);
        // Requests a 60 by 60 profile picture into the marker's texture.
        FacebookManager.Instance.GetAvartarById(nearestScore.user.id, _sm.AvatarTexture, 60, 60);
    }

    /// <summary>
    /// Destroys existing markers and empties both lists so InitData can refill them without
    /// duplicates.
    /// </summary>
    void ClearScoreMap()
    {
        for (int i = 0; i < listRankingPlayer.size; i++)
        {
            Destroy(listRankingPlayer[i]);
        }
        if (listRankingPlayer.size > 0)
        {
            listRankingPlayer.Clear();
        }

        if (listScoreMap.Count > 0)
        {
            listScoreMap.Clear();
        }
    }
}
