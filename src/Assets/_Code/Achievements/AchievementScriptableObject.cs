/*
 * Data asset for one achievement: its ID and icon, whether it is conditional or planet-based, and
 * the counter thresholds AchievementsManager compares with stored totals.
 */
using UnityEngine;

public class AchievementScriptableObject : ScriptableObject
{
    public string StringID;
    public string IconName;
    public bool isConditional;
    public bool isPlanetCompleted;
    public int planetIndex;
    public int TotalGems;
    public int TotalDeaths;
    public int TotalLevelsUnlocked;
    public int TotalMeows;
    public int TotalSonesEated;
    public int Gems;
    public int Score;
    public bool isEasterEgg;
    public bool ShowIfLocked;
}
