/*
 * Tracks scores and level statistics for arcade play, all held in lists on MyDataManager and
 * persisted through its save methods. IsHighScore decides whether a finished run replaces the
 * stored best for its planet and level, updates the list, invalidates the cached total and, for
 * completed levels, pushes totals to the online leaderboards. The total score is the sum of every
 * stored best plus a separately saved achievements bonus, and it is cached until a score change
 * invalidates it. CheckGameServiceSyncWithLeaderboards compares the remote champion score with the
 * local total and re-sends every planet score when the remote one is lower.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using CodeStage.AntiCheat;

public class ArcadeScoreManager : MonoBehaviour {


    public static ArcadeScoreManager current;

    /// <summary>
    /// Prefix for the ObscuredPrefs key of the achievements bonus; the full key is
    /// "ArcadeScoreManager_AchievementsProgressiveScore".
    /// </summary>
    private string ArcadeScorePlayerPrefsPrefix = "ArcadeScoreManager_";


    /// <summary>
    /// Running bonus from achievements, added on top of the high-score sum in GetTotalScore and
    /// saved on every change.
    /// </summary>
    int AchievementsProgressiveScore = 0;

    /// <summary>
    /// False until the first GetTotalScore call and again after every InvalidateTotalScoreCache;
    /// TotalScore is only meaningful while this is true.
    /// </summary>
    bool isTotalScoreCacheValid = false;
    int TotalScore;





    /// <summary>
    /// The bonus is loaded here, before Start, so the first total computed in Start already
    /// includes it.
    /// </summary>
    void Awake()
    {
        current = this;
        loadExtraScores();
    }


    /// <summary>
    /// Fills the total-score cache once at startup.
    /// </summary>
    void Start()
    {
        GetTotalScore();
    }



    /// <summary>
    /// Adds to the bonus, saves it at once and invalidates the total, which also triggers a
    /// player-rank check; a negative value lowers the bonus.
    /// </summary>
    public void AddAchievementsScore(int score)
    {
        AchievementsProgressiveScore += score;
        SaveExtraScores();
        InvalidateTotalScoreCache();
    }

    void loadExtraScores()
    {
        // The current field value, 0 at this point, is used as the default when no saved key
        // exists.
        AchievementsProgressiveScore = ObscuredPrefs.GetInt(ArcadeScorePlayerPrefsPrefix + "AchievementsProgressiveScore", AchievementsProgressiveScore);

    }


    void SaveExtraScores()
    {
        ObscuredPrefs.SetInt(ArcadeScorePlayerPrefsPrefix + "AchievementsProgressiveScore", AchievementsProgressiveScore);

    }

    /// <summary>
    /// Returns the first stored best matching this planet name and level number, or null if the
    /// level has no record yet. The result is the list element itself, so changing it changes the
    /// stored data.
    /// </summary>
    public ActualScore GetHighScore(string PlanetName, int LevelID)
    {


        foreach (ActualScore highScoreItem in MyDataManager.highScore.HighScoreList)
        {

            if ((highScoreItem.PlanetName == PlanetName) && (highScoreItem.LevelNumber == LevelID) )
            {
                return highScoreItem;
            }

        }

        return null;
    }

    /// <summary>
    /// Every score change passes through here, so the player rank is rechecked whenever the total
    /// may have moved.
    /// </summary>
    void InvalidateTotalScoreCache()
    {
        isTotalScoreCacheValid = false;
        PlayerRankingSystemManager.current.CheckPlayerRank();
    }

    /// <summary>
    /// Computes the total lazily by summing the score of every stored best plus the achievements
    /// bonus, then caches and returns it. Example: bests of 1200 and 800 with a bonus of 500 give
    /// 2500, which is returned from the cache until the next invalidation. Edits made directly to
    /// the high-score list without invalidating are not reflected.
    /// </summary>
    public int GetTotalScore()
    {

        if (!isTotalScoreCacheValid)
        {

            int score = 0;

            foreach (ActualScore highScoreItem in MyDataManager.highScore.HighScoreList)
            {

                score += highScoreItem.score;              

            }

            score += AchievementsProgressiveScore;

            isTotalScoreCacheValid = true;
            TotalScore = score;
            return score;
        }
        else
        {
            return TotalScore;
        }
    }

    /// <summary>
    /// Sums the stored bests whose planet name equals the catalogue name at PlanetID. An ID past
    /// the planet list throws from the catalogue lookup instead of returning 0.
    /// </summary>
    public int GetPlanetTotalScore(int PlanetID)
    {

        int score = 0;

        string PlanetName = mPlanetsList.current.GetPlanetNameByID(PlanetID);

        foreach (ActualScore highScoreItem in MyDataManager.highScore.HighScoreList)
        {

            if (highScoreItem.PlanetName == PlanetName)
            {

                score += highScoreItem.score;
            }

        }

        return score;

    }


    /// <summary>
    /// Decides whether a run is a new best, judging completion first and score second, and stores
    /// it when it is. A level with no record always takes the new run. An incomplete run wins if
    /// its percentage is at least the stored one, and a complete run wins over an incomplete
    /// record. Between two complete runs, only a strictly higher score wins. Only complete runs are
    /// sent to the leaderboards.
    /// </summary>
    public bool IsHighScore(ActualScore actualScore)
    {
       


        // The clamp changes the caller's object in place, so a stored record never exceeds 100
        // percent.
        if (actualScore.percentComplete > 100)
            actualScore.percentComplete = 100;

        bool isHighScore = false;

        ActualScore highscoreData = GetHighScore(actualScore.PlanetName ,actualScore.LevelNumber);

        if (highscoreData == null) //this score is the highscore
        {


            isHighScore = true;




            Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.ToString());

            // The cache is invalidated after AddHighScore, so the total sent to the leaderboards
            // includes this run.
            MyDataManager.current.AddHighScore(actualScore);
            InvalidateTotalScoreCache();

            //send to leaderboards
            if(actualScore.percentComplete >= 100)
                SendHighScoreToLeaderboards(actualScore);
            
        }


        else if (actualScore.percentComplete < 100)//this score is the not complete
        {

            
          
            // Example: a stored 60% is replaced by a new 75%, and an equal percentage also
            // replaces it whatever the scores. A stored 100% record is never replaced here,
            // because this branch only sees runs below 100.
            if (actualScore.percentComplete >= highscoreData.percentComplete)
            {

                isHighScore = true;


                Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.ToString());

                UpdateHighScore(actualScore);
                InvalidateTotalScoreCache();

            }
        }
        else if ((highscoreData.percentComplete < 100))//la nuova è nel 100%, ma il vecchio no
        {

            isHighScore = true;

            Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.ToString());

            UpdateHighScore(actualScore);
            InvalidateTotalScoreCache();

            //leaderboards
            SendHighScoreToLeaderboards(actualScore);



        }
        else if (actualScore.score > highscoreData.score) // compared both 100% - this score is better
        {

            isHighScore = true;


            Debug.Log("ArcadeScoreManager__ New HighScore!!! aCTUALsCORE: " + actualScore.ToString());

            UpdateHighScore(actualScore);
            InvalidateTotalScoreCache();

            //leaderboards
            SendHighScoreToLeaderboards(actualScore);



        }




        return isHighScore;
    }

    /// <summary>
    /// Replaces every entry matching planet name and level number with the new object and saves
    /// after each replacement; with no match, nothing is written.
    /// </summary>
    void UpdateHighScore(ActualScore actualScore)
    {

        for (int i = 0; i < MyDataManager.highScore.HighScoreList.Count; i++)
        {
            if ((MyDataManager.highScore.HighScoreList[i].PlanetName == actualScore.PlanetName)
                && (MyDataManager.highScore.HighScoreList[i].LevelNumber == actualScore.LevelNumber))
            {
                MyDataManager.highScore.HighScoreList[i] = actualScore;
                MyDataManager.current.SaveHighscore();
            }
        }

    }


    /// <summary>
    /// Sends the recomputed total to the champion leaderboard at once, and 1.3 seconds later sends
    /// the planet sum to the board named "Lead" plus the planet name. Callers update the list and
    /// invalidate the cache first, so both sums already include this run.
    /// </summary>
    void SendHighScoreToLeaderboards(ActualScore actualScore)
    {

        int planetScore = 0;


        foreach (ActualScore highScoreItem in MyDataManager.highScore.HighScoreList)
        {
            if (highScoreItem.PlanetName == actualScore.PlanetName)
            {

                planetScore += highScoreItem.score;
            }

        }

        int totalScore = GetTotalScore();



        CrossPlatformNativesManager.current.SendScoreToLeaderboard(AsteringsLeaderboardsGlobalID.LeadAsteringsChampion.ToString(), totalScore);
        // Invoke cannot pass arguments, so the board name and score are held in fields. A second
        // call inside the delay overwrites them, and every pending invoke then sends the latest
        // pair.
        delayedPlanetLead = "Lead" + actualScore.PlanetName;
        delayedPlanetLeadScore = planetScore;
        Invoke("DelayedPlanetScoreToLeaderboards", 1.3f);

        Debug.Log("ArcadeScoreManager__ SEND HIGHSCORE TO ONLINE LEADERBOARDS!!! aCTUALsCORE: Planet Name" + actualScore.PlanetName + "TOTAL SCORE:" + totalScore);

    }

    string delayedPlanetLead = String.Empty;
    int delayedPlanetLeadScore = 0;

    void DelayedPlanetScoreToLeaderboards()
    {
        CrossPlatformNativesManager.current.SendScoreToLeaderboard(delayedPlanetLead, delayedPlanetLeadScore);
    }



    //level stats
    public PlanetStatItem GetLevelstats(string PlanetName, int LevelID)
    {


        // Returns the first stats entry for this planet and level, or null after logging when the
        // level has never been played.
        foreach (PlanetStatItem statsDataItem in MyDataManager.planetsStatsList.StatsList)
        {

            if ((statsDataItem.PlanetName == PlanetName) && (statsDataItem.LevelNumber == LevelID))
            {
                return statsDataItem;
            }

        }
        Debug.Log("ArcadeScoreManager__GetLevelstats__ LEvelStats NOT PRESENT " + PlanetName + " level: " + LevelID);


        return null;
    }



    /// <summary>
    /// Merges one run into the level's stats. A run below 100 percent counts as a death, gems
    /// collected are added to StarsCollected, and the run time is added to TotalTimePlayed. A
    /// missing entry is created under the same rules, so a first run that completes the level
    /// starts at 0 deaths. Stats are saved in both cases.
    /// </summary>
    public void UpdateLevelStats(ActualScore actualScore)
    {


        for (int i = 0; i < MyDataManager.planetsStatsList.StatsList.Count; i++)
        {
            if ((MyDataManager.planetsStatsList.StatsList[i].PlanetName == actualScore.PlanetName)
                && (MyDataManager.planetsStatsList.StatsList[i].LevelNumber == actualScore.LevelNumber))
            {

                if (actualScore.percentComplete < 100)
                    MyDataManager.planetsStatsList.StatsList[i].NumberOfDeaths++;

                MyDataManager.planetsStatsList.StatsList[i].StarsCollected += actualScore.gemsCollected;


                MyDataManager.planetsStatsList.StatsList[i].TotalTimePlayed = MyDataManager.planetsStatsList.StatsList[i].TotalTimePlayed.Add(actualScore.levelTime);

                MyDataManager.current.SavePlanetsStats();
                return;
            }

        }




        // if not found, add a new one
        PlanetStatItem newLevelStatsItem = new PlanetStatItem();

        newLevelStatsItem.PlanetName = actualScore.PlanetName;
        newLevelStatsItem.LevelNumber = actualScore.LevelNumber;
        newLevelStatsItem.NumberOfDeaths = 0;

        if (actualScore.percentComplete < 100)
            newLevelStatsItem.NumberOfDeaths++;
        


        newLevelStatsItem.TotalTimePlayed = actualScore.levelTime;
        newLevelStatsItem.StarsCollected = actualScore.gemsCollected;


        MyDataManager.planetsStatsList.StatsList.Add(newLevelStatsItem);

        MyDataManager.current.SavePlanetsStats();



    }



    #region levelselectornsew stats

    public int GetLevelsCompletedPerPlanetName(string PlanetName)
    {



        return 0;

    }



    /// <summary>
    /// Returns a fraction, not a percentage: the sum of the planet's stored completion percentages
    /// divided by 100 and by its level count. Example: 10 levels with records at 100 and 50 give
    /// 150 / 100 / 10 = 0.15. A level count of 0 makes the float division give infinity, or NaN
    /// when no records match.
    /// </summary>
    public float GetPlanetCompletitionPercentage(int PlanetID)
    {

        float percent = 0;

        string PlanetName = mPlanetsList.current.GetPlanetNameByID(PlanetID);

        int totalLevels = mPlanetsList.current.GetNumberOfLevelsXPlanetID(PlanetID);

        foreach (ActualScore scoreDataItem in MyDataManager.highScore.HighScoreList)
        {

            if (scoreDataItem.PlanetName == PlanetName)
            {


                percent  = percent + scoreDataItem.percentComplete;


            }

        }

        return (percent / 100f)/totalLevels;
    }


    #endregion

    /// <summary>
    /// Runs only when game services are enabled and authenticated; it requests the champion score
    /// and starts polling for the reply.
    /// </summary>
    public void CheckGameServiceSyncWithLeaderboards()
    {

        if(!m_AppController.current.AreGameServicesEnabled)
        {
            return;
        }

        if (!CrossPlatformNativesManager.current.isGameServiceAuthenticated())
        {
            return;

        }

        CrossPlatformNativesManager.current.GetLeaderboardScore(AsteringsLeaderboardsGlobalID.LeadAsteringsChampion.ToString());

        StartCoroutine(CheckForScoreSyncCycle());


    }







    long RemoteUserScore = 0;



    /// <summary>
    /// Polls at the end of every frame until the native layer flags the remote score as available.
    /// If the remote champion score is below the local total, each planet's sum goes to its own
    /// board and then the total goes to the champion board; an equal or higher remote score sends
    /// nothing. Loop indexes serve as planet IDs, matching the list GetPlanetTotalScore reads names
    /// from.
    /// </summary>
    private IEnumerator CheckForScoreSyncCycle()
    {



        while (!CrossPlatformNativesManager.current.isRemoteScoreAvailable)
        {

            yield return new WaitForEndOfFrame();

        }

        Debug.Log("CheckForScoreSyncCycle REMOTE SCORE AVAILABLE");

 
        RemoteUserScore = CrossPlatformNativesManager.current.UserScoreGettedFromGameCenter;

        Debug.Log("CheckForScoreSyncCycle REMOTE SCORE AVAILABLE with value: " + RemoteUserScore);



        // A remote value of -1 ends the sync without sending anything.
        if (RemoteUserScore == -1)

            yield break;


        int LocalTotalScore = GetTotalScore();



        if (RemoteUserScore < LocalTotalScore)
        {

            List<string> planetNames;
            planetNames = mPlanetsList.current.GetPlanetsNamesList();

            for (int i = 0; i < planetNames.Count; i++)
            {
                CrossPlatformNativesManager.current.SendScoreToLeaderboard("Lead" + planetNames[i], GetPlanetTotalScore(i));

            }

            CrossPlatformNativesManager.current.SendScoreToLeaderboard(AsteringsLeaderboardsGlobalID.LeadAsteringsChampion.ToString(), LocalTotalScore);


        }



        Debug.Log("CheckForScoreSyncCycle GAME CENTER SCORES SYNCED!!!!!!!!!!!");


    }

   

}
