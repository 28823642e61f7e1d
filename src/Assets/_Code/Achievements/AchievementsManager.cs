/*
 * Grants achievements and remembers them in ObscuredPrefs under "Ach__" plus the ID, and keeps
 * five running counters (levels unlocked, gems, deaths, meows, stones eaten) in the same store.
 * UpdateParam adds to a counter and then CheckConditionalAchievements compares the counters with
 * each locked conditional asset, gaining those whose thresholds are all met; static achievements
 * go through CheckAndGainStaticAchievement. Every gain is saved, reported to the native service,
 * announced as new content and followed by a sync that resends local achievements when the game
 * service reports fewer. A threshold cache lets most counter updates skip the full scan. The
 * remaining methods build localized reason and how-to text and load icons from an asset bundle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AchievementsManager : MonoBehaviour
{
    public static AchievementsManager current;

    [SerializeField] List<AchievementScriptableObject> Achievements_SO_List;

    string AchievementStringIDPrefix = "Ach__";
    [HideInInspector] public string LocalizedStrings_StringIDPrefix = "Ach_";
    [HideInInspector] public string LocalizedStrings_ReasonPrefix = "Ach_Reason_";
    [HideInInspector] public string LocalizedStrings_HowToPrefix = "Ach_HowTo_";

    AssetBundle AchievementsAssetBundle;
    bool isBundleLoaded;

    /// <summary>
    /// Stays -1 until the game service reports a count; the service returning -1 means the request
    /// failed.
    /// </summary>
    private int remoteAchievements = -1;

    private void Awake()
    {
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Makes the first check after startup a full scan.
        isParamsCacheValid = false;
    }

    //conditional
    public void CheckConditionalAchievements()
    {
        int levels = GetParamValue(AchievementsParams.Achievement_TotalLevelsUnlocked);
        int gems = GetParamValue(AchievementsParams.Achievement_TotalGems);
        int deaths = GetParamValue(AchievementsParams.Achievement_TotalDeaths);
        int meows = GetParamValue(AchievementsParams.Achievement_TotalMeows);
        int stoneseated = GetParamValue(AchievementsParams.Achievement_TotalStonesEated);

        // With a valid cache, the scan runs only once some counter has reached its smallest
        // pending threshold; otherwise the method returns without scanning.
        if (isParamsCacheValid && CheckParamsCache(levels, gems, deaths, meows, stoneseated) == false)
        {
            Debug.Log("CheckConditionalAchievements: Cache has been used! No achievemnts to unlock yet!!");
            return;
        }

        // Thresholds are rebuilt from scratch on every full scan, so achievements gained during it
        // no longer count toward them.
        ResetParamsCache();

        foreach (AchievementScriptableObject achievement in Achievements_SO_List)
        {
            // Gained and static achievements are skipped; a zero threshold is met by any counter
            // of 0 or more because the tests use >.
            if (achievement.isConditional && (!isAchievementAlreadyGained(achievement.StringID)))
            {
                bool isAchUnlockable = true;
                // Example: TotalGems 500 with 320 stored gems makes this achievement not yet
                // unlockable, and its thresholds are then offered to the cache.
                if (achievement.TotalLevelsUnlocked > levels) isAchUnlockable = false;
                if (achievement.TotalGems > gems) isAchUnlockable = false;
                if (achievement.TotalDeaths > deaths) isAchUnlockable = false;
                if (achievement.TotalMeows > meows) isAchUnlockable = false;
                if (achievement.TotalSonesEated > stoneseated) isAchUnlockable = false;

                if (isAchUnlockable)
                {
                    GainAchievement(achievement.StringID);
                }
                else
                {
                    //cache
                    UpdateParamsCache(achievement.TotalLevelsUnlocked, achievement.TotalGems, achievement.TotalDeaths, achievement.TotalMeows, achievement.TotalSonesEated);
                }


            }
        }

        //cache
        isParamsCacheValid = true;
        Debug.Log("CheckConditionalAchievements: Cache correctly calculated. NextLevels: " + NextCached_TotalLevelsUnlocked + " NextGems: " + NextCached_TotalGems + " NextDeaths: " + NextCached_TotalDeaths + " NextMeows: " + NextCached_TotalMeows + " NextStonesEated: " + NextCached_TotalStonesEated);
    }

    /// <summary>
    /// Smallest nonzero threshold per counter among the conditional achievements still locked after
    /// the last full scan; 0 means no pending achievement uses that counter.
    /// </summary>
    int NextCached_TotalLevelsUnlocked;
    int NextCached_TotalGems;
    int NextCached_TotalDeaths;
    int NextCached_TotalMeows;
    int NextCached_TotalStonesEated;

    /// <summary>
    /// Returns true as soon as any counter has reached its cached threshold, e.g. cached gems 100
    /// and 120 stored gems; cached zeros are ignored, so when every cached value is 0 the result is
    /// always false.
    /// </summary>
    bool CheckParamsCache(int levels, int gems, int deaths, int meows, int stoneseated)
    {
        if (NextCached_TotalLevelsUnlocked == 0)
        {
            //do nothing
        }
        else
        {
            if (NextCached_TotalLevelsUnlocked <= levels) return true;
        }

        if (NextCached_TotalGems == 0)
        {
            //do nothing
        }
        else
        {
            if (NextCached_TotalGems <= gems) return true;
        }

        if (NextCached_TotalDeaths == 0)
        {
            //do nothing
        }
        else
        {
            if (NextCached_TotalDeaths <= deaths) return true;
        }

        if (NextCached_TotalMeows == 0)
        {
            //do nothing
        }
        else
        {
            if (NextCached_TotalMeows <= meows) return true;
        }

        if (NextCached_TotalStonesEated == 0)
        {
            //do nothing
        }
        else
        {
            if (NextCached_TotalStonesEated <= stoneseated) return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps the minimum nonzero value per counter: an empty (0) slot takes whatever arrives, even
    /// 0, and after that only a smaller nonzero value replaces it. Example: gem thresholds 0, 500,
    /// then 100 leave 100.
    /// </summary>
    void UpdateParamsCache(int levels, int gems, int deaths, int meows, int stoneseated)
    {
        if (NextCached_TotalLevelsUnlocked <= 0)
        {
            NextCached_TotalLevelsUnlocked = levels;
        }
        else
        {
            if (levels == 0)
            {
                //do nothing
            }
            else
            {
                if (NextCached_TotalLevelsUnlocked > levels)
                {
                    NextCached_TotalLevelsUnlocked = levels;
                }
            }
        }

        if (NextCached_TotalGems <= 0)
        {
            NextCached_TotalGems = gems;
        }
        else
        {
            if (gems == 0)
            {
                //do nothing
            }
            else
            {
                if (NextCached_TotalGems > gems)
                {
                    NextCached_TotalGems = gems;
                }
            }
        }

        if (NextCached_TotalDeaths <= 0)
        {
            NextCached_TotalDeaths = deaths;
        }
        else
        {
            if (deaths == 0)
            {
                //do nothing
            }
            else
            {
                if (NextCached_TotalDeaths > deaths)
                {
                    NextCached_TotalDeaths = deaths;
                }
            }
        }

        if (NextCached_TotalMeows <= 0)
        {
            NextCached_TotalMeows = meows;
        }
        else
        {
            if (meows == 0)
            {
                //do nothing
            }
            else
            {
                if (NextCached_TotalMeows > meows)
                {
                    NextCached_TotalMeows = meows;
                }
            }
        }

        if (NextCached_TotalStonesEated <= 0)
        {
            NextCached_TotalStonesEated = stoneseated;
        }
        else
        {
            if (stoneseated == 0)
            {
                //do nothing
            }
            else
            {
                if (NextCached_TotalStonesEated > stoneseated)
                {
                    NextCached_TotalStonesEated = stoneseated;
                }
            }
        }
    }

    /// <summary>
    /// Also marks the cache invalid until the scan that follows finishes.
    /// </summary>
    void ResetParamsCache()
    {
        NextCached_TotalLevelsUnlocked = 0;
        NextCached_TotalGems = 0;
        NextCached_TotalDeaths = 0;
        NextCached_TotalMeows = 0;
        NextCached_TotalStonesEated = 0;
        isParamsCacheValid = false;
    }

    bool isParamsCacheValid;

    //static
    public void CheckAndGainStaticAchievement(string stringID)
    {
        // Repeated calls for an ID that is already stored do nothing.
        if(isAchievementAlreadyGained(stringID))
        {
            return;
        }

        GainAchievement(stringID);
    }

    void GainAchievement(string stringID)
    {
        // Saved locally first; the sync at the end counts and resends from this local store.
        SaveAchievementStringID(stringID);
        CrossPlatformNativesManager.current.UnlockAchievement(stringID, 100);
        NotifyNewContentsAvailable(stringID);

        CheckAndSyncAchievementsInGameServices();
    }

    private void NotifyNewContentsAvailable(string stringID)
    {
        ContentAvailableItem newContentItem = new ContentAvailableItem();
        newContentItem.type = ContentAvailableType.Achievement;
        // The content item carries the achievement ID in Content_Params, and IDArray holds a
        // single 0.
        newContentItem.IDArray = new int[] { 0 };
        newContentItem.Content_Params = stringID;
        NewContentsAvailableGeneralManager.current.AddContentAvailable(newContentItem);
    }


    /// <summary>
    /// Linear search over the asset list; an unknown ID logs an error and returns null.
    /// </summary>
    public AchievementScriptableObject getAch_SOFromStringID(string stringID)
    {
        foreach (AchievementScriptableObject ach_SO in Achievements_SO_List)
        {
            if (ach_SO.StringID == stringID)
            {
                return ach_SO;
            }
        }

        Debug.LogError("Achievements: getAch_SOFromStringID StringID not found: " + stringID);

        return null;
    }

    void LoadAssetBundle()
    {
        // The bundle is fetched once and then reused by every icon request.
        if (isBundleLoaded) return;

        AchievementsAssetBundle = AssetBundlesManager.current.GetBundle("achievementsbundle");
        isBundleLoaded = true;
    }

    public Texture GetAchievementIcon(string stringID)
    {
        LoadAssetBundle();

        // The asset name is the configured IconName with ".png" appended.
        string iconName =  getAch_SOFromStringID(stringID).IconName + ".png";
        Debug.Log("AchievementsManager getIcon - iconName: "+ iconName);
        Texture tex = AchievementsAssetBundle.LoadAsset<Texture>(iconName);

        return tex;
    }

    public void UpdateParam(AchievementsParams Param, int value)
    {
        // Adds value to the stored total before checking, so the check sees the new count; e.g. 3
        // stored deaths plus 1 stores 4.
        ObscuredPrefs.SetInt(Param.ToString(), GetParamValue(Param) + value);
        //we check conditional medals
        CheckConditionalAchievements();
    }

    int GetParamValue(AchievementsParams Param)
    {
        return ObscuredPrefs.GetInt(Param.ToString(), 0);
    }

    public bool isAchievementAlreadyGained(string stringID)
    {
        // Any stored value other than 0 counts as gained; SaveAchievementStringID writes 1.
        if (ObscuredPrefs.GetInt(AchievementStringIDPrefix + stringID) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void SaveAchievementStringID(string stringID)
    {
        ObscuredPrefs.SetInt(AchievementStringIDPrefix + stringID, 1);
    }

    public List<AchievementScriptableObject> GetAchievements_SO_List()
    {
        return Achievements_SO_List;
    }

    public string GetAchReasonFromStringID(string ID)
    {
        AchievementScriptableObject achSO = getAch_SOFromStringID(ID);

        // Planet achievements come first: their own StringID also serves as the localization key
        // for the planet name, which replaces "@" in the shared template.
        if(achSO.isPlanetCompleted)
        {
            string planetName = MyLocalizedStrings.current.GetLocalizedString(achSO.StringID);
            return MyLocalizedStrings.current.GetLocalizedString("Ach_Reason_PlanetCompleted").Replace("@", planetName);
        }

        // Static achievements use a per-ID key made of the reason prefix followed by the ID.
        if (!achSO.isConditional)
        {
            return MyLocalizedStrings.current.GetLocalizedString(LocalizedStrings_ReasonPrefix + ID);
        }
        else
        {
            // Only the first nonzero threshold in the order deaths, gems, levels, meows, stones is
            // described; e.g. deaths 0 and gems 500 yields the gems template with "@" replaced by
            // 500.
            if(achSO.TotalDeaths != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_Reason_Deaths").Replace("@", achSO.TotalDeaths.ToString());
            }

            if (achSO.TotalGems != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_Reason_Gems").Replace("@", achSO.TotalGems.ToString());
            }

            if (achSO.TotalLevelsUnlocked != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_Reason_Levels").Replace("@", achSO.TotalLevelsUnlocked.ToString());
            }

            if (achSO.TotalMeows != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_Reason_MeowButton").Replace("@", achSO.TotalMeows.ToString());
            }

            if (achSO.TotalSonesEated != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_Reason_EasterEgg").Replace("@", achSO.TotalSonesEated.ToString());
            }

            // Reached only when a conditional achievement has every threshold at 0.
            Debug.LogError("AchievementReason ERROR please check Achievement StringID: " + achSO.StringID);
            return string.Empty;
        }
    }

    public string GetAchHowTOFromStringID(string ID)
    {
        // Uses the same order as GetAchReasonFromStringID, with the how-to keys.
        AchievementScriptableObject achSO = getAch_SOFromStringID(ID);

        if (achSO.isPlanetCompleted)
        {
            string planetName = MyLocalizedStrings.current.GetLocalizedString(achSO.StringID);
            return MyLocalizedStrings.current.GetLocalizedString("Ach_HowTo_PlanetCompleted").Replace("@", planetName);
        }

        if (!achSO.isConditional)
        {
            return MyLocalizedStrings.current.GetLocalizedString(LocalizedStrings_HowToPrefix + ID);
        }
        else
        {
            if (achSO.TotalDeaths != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_HowTo_Deaths").Replace("@", achSO.TotalDeaths.ToString());
            }

            if (achSO.TotalGems != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_HowTo_Gems").Replace("@", achSO.TotalGems.ToString());
            }

            if (achSO.TotalLevelsUnlocked != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_HowTo_Levels").Replace("@", achSO.TotalLevelsUnlocked.ToString());
            }

            if (achSO.TotalMeows != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_HowTo_MeowButton").Replace("@", achSO.TotalMeows.ToString());
            }

            if (achSO.TotalSonesEated != 0)
            {
                return MyLocalizedStrings.current.GetLocalizedString("Ach_HowTo_EasterEgg").Replace("@", achSO.TotalSonesEated.ToString());
            }

            Debug.LogError("AchievementReason ERROR please check Achievement StringID: " + achSO.StringID);
            return string.Empty;
        }
    }

    public GameObject GetAchPlaceHolderForNewContentsAvailable(string ID)
    {
        AchievementScriptableObject achSO = getAch_SOFromStringID(ID);

        // A new empty scene object named Achievement_PlaceHolder is created on every call with a
        // known ID.
        if(achSO != null)
        {
            return new GameObject("Achievement_PlaceHolder");
        }
        else
        {
            return null;
        }  
    }

    public void CheckAndSyncAchievementsInGameServices()
    {
        Debug.Log("CheckAndSyncAchievementsInGameServices");

        //we don't sync
        if (m_AppController.current.AreGameServicesEnabled == false)
        {
            return;
        }

        //user not authenticated
        if (CrossPlatformNativesManager.current.isGameServiceAuthenticated() == false)
        {
            return;
        }

        // Starts the remote count request; the coroutine below polls until the result arrives.
        CrossPlatformNativesManager.current.GetTotalAchievementsOnGameService();

        StartCoroutine(CheckForRemoteAchievementsCycle());
    }

    private IEnumerator CheckForRemoteAchievementsCycle()
    {
        // Polls once per frame with no time limit.
        while (!CrossPlatformNativesManager.current.areRemoteAchievementsLoaded)
        {
            yield return new WaitForEndOfFrame();
        }

        remoteAchievements = CrossPlatformNativesManager.current.remoteAchievementsCount;

        if (remoteAchievements == -1)
        {
            Debug.LogWarning("errore nell'ottenimento dei remote achievements");
            yield break;
        }

        // Resends only when the service reports fewer achievements than are stored locally; e.g.
        // remote 3 and local 5 resends all 5 local ones.
        if (remoteAchievements < GetTotalAchievementsUnlocked())
        {
            SynchUnlockedAchievementsWithgameServices();
        }

        yield return null;

    }

    /// <summary>
    /// Counts asset-list entries that are stored as gained, so stored IDs without an asset are not
    /// counted.
    /// </summary>
    private int GetTotalAchievementsUnlocked()
    {
        int total = 0;
        foreach (var ach in GetAchievements_SO_List())
        {
            if (isAchievementAlreadyGained(ach.StringID))
            {
                total++;
            }          
        }
        return total;
    }

    private void SynchUnlockedAchievementsWithgameServices()
    {
        foreach (var ach in GetAchievements_SO_List())
        {
            if (isAchievementAlreadyGained(ach.StringID))
            {
                CrossPlatformNativesManager.current.UnlockAchievement(ach.StringID, 100d);
            }
        }

        Debug.Log("REMOTE ACHIEVEMENTS SYNCED!!!!!!!");
    }
}
