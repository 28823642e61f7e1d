/*
 * Shows the player's rank as a number that counts up. The text starts at "0". After 0.5 s the rank
 * is fetched from PlayerRankingSystemManager.current, and the coroutine raises the shown value
 * over about one second.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class PlayerRankingController : MonoBehaviour
{
    int playerRank = 0;

    [SerializeField]
    TextMeshProUGUI TMP_PlayerRankNumber;
    void Start()
    {
        TMP_PlayerRankNumber.text = "0";
        Invoke("SetPlayerRank", 0.5f);
    }

    private void SetPlayerRank()
    {
        playerRank = PlayerRankingSystemManager.current.GetPlayerRank();
        StartCoroutine(SetPlayerRankActions());

    }

    IEnumerator SetPlayerRankActions()
    {
        float RankTextAnimationsTime = 1f;

        int totalRank = playerRank;
        float interval = 0.066f;
        float RankStepPerSecond = totalRank / RankTextAnimationsTime;
        // The step is the rank covered per 0.066 s, with a minimum of 1: rank 100 gives 6.6, so 6.
        // Rank 30 gives 1.98, so 1.
        int deltaRank = interval * RankStepPerSecond > 1 ? (int)(interval * RankStepPerSecond) : 1;

        while (totalRank >= 0)
        {
            totalRank -= deltaRank;
            yield return new WaitForSeconds(interval);
            TMP_PlayerRankNumber.text = (playerRank - totalRank).ToString();
        }
        // Steps can overshoot the rank, so the exact value is written at the end; for rank 0 the
        // loop shows 1 before this sets 0.
        TMP_PlayerRankNumber.text = playerRank.ToString();
        yield return null;
    }
}
