/*
 * Builds the scrolling leaderboard from SaveManager.ListScore. It creates one RankingPlayer prefab
 * instance per entry, ten at a time, and places each row by hand one grid cell below the row
 * before it. While entries remain, an extra load-more row ends the list, and LoadMore replaces it
 * with the next ten. If the current Facebook user appears after the first ten, MyRanking shows
 * their row and the scroll panel is resized for it. RefreshRanking destroys every row and asks
 * FacebookManager for fresh scores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//Calculate all rankingPlayer that clone from prefab rankingplayerEntity
public class RankingTable : MonoBehaviour
{
    private UIScrollView scroll;
    private UIGrid grid;
    //list score to display
    private List<PlayerWithScore> listScore;
    //prefab of  RankingEntity
    private GameObject rankingPlayerObj;

    private BetterList<GameObject> listRankingPlayer;
    public UISprite btnLoginFB;
    public UILabel lbInfo;
    //for get index to get api loadmore
    private int index;
	private bool isLoadMore;
    public MyRanking myRanking;
    public GameObject btnRefresh;
    private UIPanel panelOfScrollView;
    private float viewHeightOfScrollView;
    void Awake()
    {
        if (Instance == null)
        {
            Debug.Log("null");
        }
        Instance = this;
        listRankingPlayer = new BetterList<GameObject>();
        listScore = new List<PlayerWithScore>();
    }

    public BetterList<GameObject> ListRankingPlayer
    {
        get { return this.listRankingPlayer; }
    }
    public static RankingTable Instance
    {
        get;
        private set;
    }

    //init data (prefab, grid, check get more data, set grid height
    public void Init()
    {
        if (FB.IsLoggedIn)
        {
            btnLoginFB.gameObject.SetActive(false);
        }
        else 
        {
            btnLoginFB.gameObject.SetActive(true);
        }
        // Init must run before CreateListRankingPlayer or LoadMore, because it loads the prefab
        // and fetches the grid, scroll view and panel that they use.
        rankingPlayerObj = MyPrefabManager.GetCommonPrefabPath("RankingPlayer") as GameObject;
        grid = GetComponent<UIGrid>();
        scroll = transform.parent.GetComponent<UIScrollView>();
        panelOfScrollView = scroll.GetComponent<UIPanel>();
        // The panel's starting view height is kept so ArrangeForShowMyScore can size the panel
        // from it on every call.
        viewHeightOfScrollView = panelOfScrollView.GetViewSize().y;
        if (SaveManager.ListScore.Count > 0)
        {
            CreateListRankingPlayer(0);
        }
        else 
        {
            btnRefresh.SetActive(false);
        }
    }

    //create rankingPlayer items to show local array listPlayerWithScore (array that given from api)
    public void CreateListRankingPlayer(int start)
    {
        if (MapManager.Instance != null)
        {
            MapManager.Instance.InitData();
        }
        btnLoginFB.gameObject.SetActive(false);
        lbInfo.gameObject.SetActive(false);
        btnRefresh.SetActive(true);
        listScore = SaveManager.ListScore;
        // A start of 0 means a full rebuild, so existing rows are destroyed first; any other start
        // appends to them.
        if (start == 0 && listRankingPlayer.size > 0)
        {
            for (int i = 0; i < listRankingPlayer.size; i++)
            {
                Destroy(listRankingPlayer[i]);
            }
            listRankingPlayer.Clear();
            
        }
        // index holds where the next page begins; for example, start 10 leaves 20 for the
        // following LoadMore.
        index = start + 10;
        for (int i = start; i < listScore.Count; i++)
        {
            // Only entries start to start + 9 get rows, so with 25 scores and start 0, ranks 1 to
            // 10 are created.
            if (i < start + 10)
            {
                GameObject rankingPlayer = Instantiate(rankingPlayerObj) as GameObject;
                rankingPlayer.transform.parent = this.transform;
                rankingPlayer.transform.localScale = Vector3.one;
                rankingPlayer.GetComponent<RankingPlayerEntity>().InitData(i + 1, listScore[i]);
                if (i == 0)
                {
                    rankingPlayer.transform.localPosition = Vector3.zero;
                }
                else
                {
                    // Reading listRankingPlayer[i - 1] works because rows are added in order from
                    // 0 and LoadMore has already removed the load-more row, so the list size
                    // equals start.
                    rankingPlayer.transform.localPosition = new Vector3(0, listRankingPlayer[i - 1].transform.localPosition.y - grid.cellHeight, 0);
                }
                listRankingPlayer.Add(rankingPlayer);
            }
        }
        bool isMyScoreInLocalList = false;
        for (int j = start; j < listScore.Count; j++)
        {
            // Only entries after the tenth (j > 9) are searched for the logged-in user's id. The
            // first match shows the pinned MyRanking row with rank j + 1.
            if (j > 9)
            {
                PlayerWithScore playerInfo = listScore[j];
                if (playerInfo.user.id.Equals(FB.UserId))
                {
                    isMyScoreInLocalList = true;
                    myRanking.gameObject.SetActive(true);
                    myRanking.InitData(j + 1, listScore[j]);
                    break;
                }
            }
        }
        // Fewer rows than scores means more remain. With 25 scores, the first page gives 10 rows
        // plus this load-more row; the third page creates rows 21 to 25 and adds none.
        if (listRankingPlayer.size < listScore.Count)
        {
            GameObject rankingPlayer = Instantiate(rankingPlayerObj) as GameObject;
            rankingPlayer.transform.parent = this.transform;
            rankingPlayer.transform.localScale = Vector3.one;
            rankingPlayer.GetComponent<RankingPlayerEntity>().IsLoadMore();
            rankingPlayer.transform.localPosition = new Vector3(listRankingPlayer[listRankingPlayer.size - 1].transform.localPosition.x,
                                                                    listRankingPlayer[listRankingPlayer.size - 1].transform.localPosition.y - grid.cellHeight,
                                                                    listRankingPlayer[listRankingPlayer.size - 1].transform.localPosition.z);
            listRankingPlayer.Add(rankingPlayer);
            
        }
        // Only a full rebuild resets the scroll position, so appended pages keep the current
        // scroll.
        if (start == 0)
        {
            scroll.ResetPosition();
        }
        ArrangeForShowMyScore(isMyScoreInLocalList);
		
    }
	
	//show more 10 rankingplayer items
	public void LoadMore()
	{
	    // The last row is always the load-more row here; it is removed so the next page continues
	    // directly after the real rows.
	    Destroy(listRankingPlayer[listRankingPlayer.size-1]);
	    listRankingPlayer.RemoveAt(listRankingPlayer.size-1);
        CreateListRankingPlayer(index);
	}

    public void RefreshRanking()
    {
        lbInfo.gameObject.SetActive(true);
        lbInfo.text = LocalizationManager.Instance.TextInGame.loading_ranking;
        for (int i = 0; i <listRankingPlayer.size; i++)
        {
            Destroy(listRankingPlayer[i]);
        }
        if (listRankingPlayer.size >0)
        {
            listRankingPlayer.Clear();
        }
        if (listScore.Count > 0)
        {
            listScore.Clear();
        }
        // When not logged in, the list stays empty and lbInfo keeps showing the loading text.
        if (FB.IsLoggedIn)
        {
            FacebookManager.Instance.CallFBAPI(FacebookManager.TypeAction.GetListScores);
        }

    }

    public void HandleError()
    {
        lbInfo.gameObject.SetActive(true);
        lbInfo.text = LocalizationManager.Instance.TextInGame.disconnet_network;
    }

    /// <summary>
    /// With the user's row shown, the panel keeps its starting height. Otherwise it is centered at
    /// y -40, made 100 taller, and MyRanking is hidden.
    /// </summary>
    private void ArrangeForShowMyScore(bool isShow)
    {
        if (isShow)
        {
            
            panelOfScrollView.SetRect(0, 0, panelOfScrollView.GetViewSize().x, viewHeightOfScrollView);
        }
        else
        {
            panelOfScrollView.SetRect(0, -40, panelOfScrollView.GetViewSize().x, viewHeightOfScrollView + 100);
            myRanking.gameObject.SetActive(false);
            
        }
    }
}
