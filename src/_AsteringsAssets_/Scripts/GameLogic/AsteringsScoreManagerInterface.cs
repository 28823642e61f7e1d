/*
 * Computes an integer run score from gems, completion, distance and time, through a singleton set
 * in Awake.
 */
using System;
using UnityEngine;

public class AsteringsScoreManagerInterface : MonoBehaviour
{


    public static AsteringsScoreManagerInterface current;

    public ActualScore LevelRecord;

    void Awake()
    {
        current = this;
    }


    /// <summary>
    /// The score is (gem factor + speed factor) × distance × completion fraction ×
    /// StarsMultiplier/10, and the speed factor applies only to complete runs. Example: 20 of 40
    /// gems gives 0.5 × 20 × 0.7 = 7, and 500 distance in 50,000 ms gives 0.01 × 1,000,000 =
    /// 10,000. At 100% with multiplier 10 the score is 10,007 × 500 = 5,003,500.
    /// </summary>
    public int GetScore(TimeSpan levelTime, Int32 GemsCollected, int StarsMultiplier, float percentComplete, Double distanceDone, int MaxGemsInLevel)
    {

        Debug.LogWarning("GemsCollected:" + GemsCollected + " percentComplete:" + percentComplete + " distanceDone:" + distanceDone);


        float gemsScoreFactor;

        // A level with no gems gets a gem factor of 0 instead of dividing by zero.
        if (MaxGemsInLevel > 0)
            gemsScoreFactor = (((float)GemsCollected / (float)MaxGemsInLevel) * GemsCollected) * 0.7f;
        else
            gemsScoreFactor = 0;




        float levelSpeedFactor;

        if (percentComplete < 100)
            levelSpeedFactor = 0;
        else
            levelSpeedFactor = (float)(distanceDone / levelTime.TotalMilliseconds) * 10000 * 100;



        int score = (int)((gemsScoreFactor + levelSpeedFactor) * distanceDone * (percentComplete / 100) * (StarsMultiplier * 0.1f));



        Debug.Log("GetScore:" + score + " gemsScoreFactor:" + gemsScoreFactor + " levelSpeedFactor:" + levelSpeedFactor);

        return score;




    }


    public int GetEndlessScore()
    {
        return 0;
    }

    

}
