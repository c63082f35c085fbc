/*
 * Holds the saved player scores and spawns on-screen markers for them one at a time, walking from
 * the last entry toward the first. Awake sets the singleton and creates the lists, and Init loads
 * the marker prefab. InitData copies SaveManager.ListScore and creates the first marker, and each
 * later CreateScoreMap call shows the next earlier score. Init must run before any marker is
 * instantiated.
 */
using UnityEngine;
using System.Collections.Generic;


public class MapManager : MonoBehaviour {

    List<PlayerWithScore> listScores;
    BetterList<GameObject> listScoreMaps;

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
        listScoreMaps = new BetterList<GameObject>();
        listScores = new List<PlayerWithScore>();
		listObstructions = new BetterList<Transform> ();
    }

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
            // Destroys old markers and empties the list so that repeated calls don't duplicate
            // entries.
            ClearScoreMap();
            foreach (PlayerWithScore score in SaveManager.ListScore)
            {
                listScores.Add(score);
            }
            isGotListScoreMap = true;
            sizeOfListScores = listScores.Count;
            // Starting one past the end makes the first decrement land on the last entry; for
            // example, with 3 scores the index goes from 3 to 2.
            nearestScoreIndex = sizeOfListScores;
            if (CharacterManager.Instance.player.CurrentActionType != ActionType.DIED)
            {
                CreateScoreMap();
            }
        }
    }

    public void DoUpdate()
    {
        if (!isGotListScoreMap)
            return;

    }

    public void CreateScoreMap()
    {
        if (nearestScoreIndex <= sizeOfListScores && nearestScoreIndex >= 0)
        {
            nearestScoreIndex--;
        }

        // After index 0 has been shown, the index becomes -1 and no further markers are created.
        if (nearestScoreIndex < 0)
            return;
        nearestScore = listScores[nearestScoreIndex];

        GameObject scoreMap = Instantiate(scoreMapAsset) as GameObject;
        scoreMap.transform.parent = GameManager.Instance.gameCamera.transform;
        // Places the marker at the right edge, halfway up the screen, parented to the camera so it
        // moves with the view.
        scoreMap.transform.position = GameManager.Instance.gameCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2, 0));

        ScoreMap marker = scoreMap.GetComponent<ScoreMap>();
        marker.Init(nearestScore, this);

        listScoreMaps.Add(marker.gameObject);
        FacebookManager.Instance.GetAvartarById(nearestScore.user.id, marker.AvatarTexture, 60, 60);
    }

    void ClearScoreMap()
    {
        for (int i = 0; i < listScoreMaps.size; i++)
        {
            Destroy(listScoreMaps[i]);
        }
        if (listScoreMaps.size > 0)
        {
            listScoreMaps.Clear();
        }

        if (listScores.Count > 0)
        {
            listScores.Clear();
        }
    }
}
