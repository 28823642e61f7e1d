/*
 * Continue button handler that runs the achievements page's back navigation.
 */
using UnityEngine;

public class AchievementsEndPanelManager : MonoBehaviour
{
    public void Continue_BTN()
    {
        FindObjectOfType<AchievementsPageController>().BackButton_BTN();
    }
}
