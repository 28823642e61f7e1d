/*
 * Computes a singleton player rank from ArcadeScoreManager's total score, using RankStepsList as
 * successive band widths. When CheckPlayerRank finds a nonzero rank different from the one saved
 * in PlayerPrefs, it saves the new rank. It also queues a newUserRank content item with a gem
 * prize and sends an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerRankingSystemManager : MonoBehaviour
{
    static public PlayerRankingSystemManager current;
    private int playerRank = 0;

    [SerializeField]
    int GemPrizeStep;

    /// <summary>
    /// Each entry is the score width of one rank band, and entry 0 is also the score at or below
    /// which the rank is 0; the list must not be empty.
    /// </summary>
    [SerializeField]
    List<int> RankStepsList;

    int SavedPlayerRank = 0;


    [SerializeField]
    Texture2D RankIcon;
    // Use this for initialization
    void Awake()
    {
        current = this;
    }


    public int GetPlayerRank()
    {
        playerRank = EvaluatePlayerRank();

        return playerRank;
    }

    public void CheckPlayerRank()
    {
        GetPlayerRank();
        LoadData();
        
        // Any change, up or down, triggers the notice; a rank of 0 never does.
        if (playerRank != 0 && SavedPlayerRank != playerRank)
        {
            SavedPlayerRank = playerRank;
            SaveData();

            ContentAvailableItem newContent = new ContentAvailableItem();
            newContent.type = ContentAvailableType.newUserRank;
            newContent.IDArray = new int[2];
            newContent.IDArray[0] = playerRank;
            // The prize grows with the rank: if GemPrizeStep were 500, rank 3 would pay 1,500
            // gems.
            newContent.IDArray[1] = playerRank * GemPrizeStep;

            NewContentsAvailableGeneralManager.current.AddContentAvailable(newContent);

            InternalAnalyticsManager.current.SendGenericCustomEvent("PlayerRank", playerRank);
        }

    }

    private int GetScore()
    {
        return ArcadeScoreManager.current.GetTotalScore();
    }


    /// <summary>
    /// Example with steps [100, 200, 300]: score 250 falls in (100, 300], so the rank is 1, and
    /// score 700 falls in (600, 900], so the rank is 3. Past the end of the list, the width and the
    /// next step keep the last entry's value, so the bands repeat every 300. The loop runs until a
    /// band contains the score.
    /// </summary>
    private int EvaluatePlayerRank()
    {
        int score = GetScore();

        if (score <= RankStepsList[0])
        {
            return 0;
        }
        else
        {
            int prevrank = 0;


            int nextrank = 0;
            int i = 0;
            bool stop = false;

            int scorelim = 0;
            int NextRankStep = 0;

            while (!stop)
            {
                if (i < RankStepsList.Count)
                {
                    scorelim = RankStepsList[i];
                }


                if (i < RankStepsList.Count - 1)
                {
                    NextRankStep = RankStepsList[i + 1];
                }

                nextrank = nextrank + scorelim;

                if (score > nextrank && score <= (nextrank + NextRankStep))
                {
                    stop = true;
                    return (i + 1);
                }

                prevrank = i + 1;

                i++;
            }
            return prevrank;
        }

    }

    void LoadData()
    {
        SavedPlayerRank = PlayerPrefs.GetInt("PlayerRankingSystemManager_SavedPlayerRank", SavedPlayerRank);
    }
    void SaveData()
    {
        PlayerPrefs.SetInt("PlayerRankingSystemManager_SavedPlayerRank", SavedPlayerRank);
    }

    public Texture GetUserRankIcon()
    {
        return RankIcon;
    }
}
