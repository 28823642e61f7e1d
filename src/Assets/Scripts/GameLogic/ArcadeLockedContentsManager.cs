/*
 * Keeps the record of which avatars, planets and planet levels the player has unlocked. Each
 * record is a two-element string array in MyDataManager.unlockedContentList. UnlockContent builds
 * a key such as "PlanetLevel@2_5" from an ID array and a content type, skips keys already present,
 * appends the key with a UTC timestamp, optionally queues a user notification, saves the list and
 * invalidates app caches. When checkArcadeRules is set, each new unlock goes to
 * CheckUnlockDependencies, which can call UnlockContent again for the avatar, planet or level that
 * follows from it. The singleton current is assigned in Awake, so it is null before this object
 * has woken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ArcadeLockedContentsManager : MonoBehaviour {


    /// <summary>
    /// Singleton reference set in Awake; if several instances exist, the last one to wake
    /// overwrites it.
    /// </summary>
    public static ArcadeLockedContentsManager current;

   

    /// <summary>
    /// When true, finishing level index 8 of a planet only notifies the player that the next avatar
    /// is available instead of unlocking it, as handled in CheckUnlockDependencies.
    /// </summary>
    [SerializeField]
    bool AvatarsCanOnlyBeUnlockedWithGems = false;

    
    public List<string> RecentlyUnlockedItems;

    /// <summary>
    /// Gates CheckUnlockDependencies; when false, unlocking levels 8 or 9 of a planet does not
    /// cascade into avatar, planet or next-level unlocks.
    /// </summary>
    public bool checkArcadeRules;



    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Unlocks the first avatar, the first planet and level 0 of planet 0 for a new player. Each
    /// call goes through UnlockContent, so anything already present is skipped. An exception
    /// anywhere is caught and only logged, and items unlocked before it stay saved because each
    /// unlock saves on its own.
    /// </summary>
    public void UnlockContentsAtFirstRun()
    {

        Debug.Log("UnlockContentsAtFirstRun: Is First RUN: Unlocking Starting Contents");

        try
        {


            //AVATARS
            int[] myid = { 0 };
            UnlockContent(myid, ContentAvailableType.Avatar);//0

            //PIANETI
            myid = new int[] { 0 };
            UnlockContent(myid, ContentAvailableType.Planet);//0

            //LEVELS
            string stringName = mPlanetsList.current.GetLevelStringCodeByID(0, 0);
            myid = new int[] { 0, 0 };
            // Level ID arrays are {planet, level}; for {0,0} UnlockContent does not count the
            // levels-unlocked achievement.
            UnlockContent(myid, ContentAvailableType.PlanetLevel); //key level name,number



            //fix recently unlocked
            RecentlyUnlockedItems.Clear();

            Debug.Log("UnlockContentsAtFirstRun: Is First RUN:  Starting Contents UNLOCKED");

        }

        catch
        {
            Debug.Log("UnlockContentsAtFirstRun: Is First RUN: ERROR Unlocking Starting Contents!!!");


        }

    }







    
    #region unlock content api

    /// <summary>
    /// Linear scan that compares only element 0 of each saved entry, the key, so the stored
    /// timestamp plays no part. The argument must use the format BuildContentStringID produces,
    /// e.g. "Avatar@3". A null argument matches only a stored entry whose key is also null.
    /// </summary>
    public bool isUnlocked(string contentStringIDToCheck)
    {

        foreach( string[] str in MyDataManager.unlockedContentList.contentList)
        {

            if (str[0] == contentStringIDToCheck)
                return true;
        }

        return false; //no content matching

    }

    /// <summary>
    /// Adds one unlock record and runs its side effects in this order: append, optional
    /// notification, save, cache invalidation, then dependency rules. Because the save comes before
    /// CheckUnlockDependencies, a cascading unlock already sees this item in the list. The ID array
    /// needs one element for avatars and planets and two for levels; a shorter array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public void UnlockContent(int[] contentIDToUnlock, ContentAvailableType contentAvailableType, bool notifyUser = false)
    {

        string contentStringID = BuildContentStringID(contentIDToUnlock, contentAvailableType);

        // A null key comes only from a type BuildContentStringID does not handle; after logging,
        // the method still continues.
        if (contentStringID == null)
            Debug.Log("Content NOT YET PRESENT IN GAME, Saving... IDArray: " + contentIDToUnlock + " Type: " + contentAvailableType.ToString());


        // A duplicate unlock returns here, so nothing is saved, notified or counted for
        // achievements again.
        if (isUnlocked(contentStringID))
        {
            Debug.Log("Content Already Unlocked, Doing NOTHING: " + contentStringID);
            return;
        }

        // Element 0 holds the key and element 1 the UTC unlock time as text.
        string[] stringToSave = new string[2];


        switch (contentAvailableType)
        {
            
            case ContentAvailableType.Avatar:
                stringToSave[0] = contentAvailableType + "@" + contentIDToUnlock[0];
                break;
            case ContentAvailableType.Planet:
                stringToSave[0] = contentAvailableType + "@"  + contentIDToUnlock[0];
                break;
            case ContentAvailableType.PlanetLevel:
                // For {2,5} the key is "PlanetLevel@2_5", the same string BuildContentStringID
                // returns, so isUnlocked can find it later.
                stringToSave[0] = contentAvailableType + "@"  + contentIDToUnlock[0] + "_" + contentIDToUnlock[1];
                // Every level except planet 0 level 0 adds one to the total-levels-unlocked
                // achievement, so the starting level from first run is not counted.
                if ((contentIDToUnlock[0] != 0)||(contentIDToUnlock[1] != 0))
                    AchievementsManager.current.UpdateParam(AchievementsParams.Achievement_TotalLevelsUnlocked, 1);
                break;
            default:
                // For an unhandled type element 0 stays null, but the entry is still appended and
                // saved below.
                Debug.LogError("UnlockContent ERROR, contentAvailableType NOT DEFINED, Define here " + contentAvailableType);
                break;
        }

        // ToString without a format uses the current culture, so the saved timestamp text can
        // differ between devices.
        stringToSave[1] = DateTime.UtcNow.ToString();


        MyDataManager.unlockedContentList.contentList.Add(stringToSave);


        Debug.Log("UnlockedContent: stringToSave[0]: " + stringToSave[0]);


        // The notification item keeps a reference to the caller's ID array, not a copy.
        if(notifyUser)
        {
            //add notifiy user
            ContentAvailableItem newContentAvailableItem = new ContentAvailableItem();

            newContentAvailableItem.type = contentAvailableType;
            newContentAvailableItem.IDArray = contentIDToUnlock;
            newContentAvailableItem.Content_Params = String.Empty;
            newContentAvailableItem.Reason = ContentAvailabilityReason.Unlocked;
            NewContentsAvailableGeneralManager.current.AddContentAvailable(newContentAvailableItem);
        }        

        // save updates
        MyDataManager.current.SaveUnlockedContentListData();

        m_AppController.current.InvalidateAppCaches();


        //check rules - could be disabled in release

        if(checkArcadeRules)
            CheckUnlockDependencies(contentIDToUnlock, contentAvailableType);




    }

    /// <summary>
    /// Resolves a key through the avatar and planet catalogues instead of building it locally. It
    /// returns forms such as "Planet_2@Level_5" or "Avatar_" plus the avatar name, which differ
    /// from the keys UnlockContent stores. The log line reads element 0 before the switch, so an
    /// empty array throws; an unhandled type returns null.
    /// </summary>
    public string GetContentStringID_(int[] contentIDToUnlock, ContentAvailableType contentAvailableType)
    {

        Debug.Log("GetContentStringID - index: " + contentIDToUnlock[0]);



        string stringId = null;

        switch (contentAvailableType)
        {
            
            case ContentAvailableType.Avatar:
                stringId = mAvatarsList.current.GetAvatarStringCodeByID(contentIDToUnlock[0]);
                break;
            case ContentAvailableType.Planet:
                stringId = mPlanetsList.current.GetPlanetStringCodeByID(contentIDToUnlock[0]);
                break;
            case ContentAvailableType.PlanetLevel:
                stringId =  mPlanetsList.current.GetLevelStringCodeByID(contentIDToUnlock[0], contentIDToUnlock[1]);
                break;
        }


        return stringId;
    }


    /// <summary>
    /// Builds the key that UnlockContent stores and isUnlocked compares: the type name, '@', then
    /// the ID, with planet and level joined by '_' for levels. For example, {3} as Avatar gives
    /// "Avatar@3". An unhandled type logs an error and returns null.
    /// </summary>
    public string BuildContentStringID(int[] contentID, ContentAvailableType contentAvailableType)
    {

        string stringId = null;
        switch (contentAvailableType)
        {
            
            case ContentAvailableType.Avatar:                
                stringId = ContentAvailableType.Avatar + "@" + contentID[0].ToString();
                break;
            case ContentAvailableType.Planet:
                stringId = ContentAvailableType.Planet + "@" + contentID[0].ToString();
                break;
            case ContentAvailableType.PlanetLevel:
                stringId = ContentAvailableType.PlanetLevel + "@" + contentID[0].ToString() + "_" + contentID[1].ToString();
                break;
            default:
                Debug.LogError("SetContentStringID ERROR, type not defined:" + contentAvailableType);
                break;
        }

        return stringId;

    }

 
    /// <summary>
    /// Cascade rules applied after a new unlock. Level index 8 of planet p leads to avatar p+1, and
    /// level index 9 leads to planet p+1 and its level 0. The nested UnlockContent calls re-enter
    /// this method, but an avatar, a planet or a level 0 matches neither rule, so the chain stops
    /// after one step.
    /// </summary>
    void CheckUnlockDependencies(int[] contentIDToUnlock, ContentAvailableType contentAvailableType)
    {

        // Example: unlocking {2,8} targets avatar 3. The avatar is either unlocked with a
        // notification or, when avatars need gems, only announced if it is not already unlocked.
        if (contentAvailableType == ContentAvailableType.PlanetLevel && contentIDToUnlock[1] == 8)//si è live level
        {
            int[] contentItemID = { contentIDToUnlock[0]+1 };

            if (!AvatarsCanOnlyBeUnlockedWithGems)
                UnlockContent(contentItemID, ContentAvailableType.Avatar, true);
            else
            {
                string AvatarStringID = BuildContentStringID(contentItemID, ContentAvailableType.Avatar);
                if (!isUnlocked(AvatarStringID))
                {
                    //notify user he can unlock new content
                    ContentAvailableItem newContentAvailableItem = new ContentAvailableItem();

                    newContentAvailableItem.type = ContentAvailableType.Avatar;
                    newContentAvailableItem.IDArray = contentItemID;
                    newContentAvailableItem.Content_Params = String.Empty;
                    newContentAvailableItem.Reason = ContentAvailabilityReason.GenericNotifyUser;
                    NewContentsAvailableGeneralManager.current.AddContentAvailable(newContentAvailableItem);
                }


            }
        }

        if (contentAvailableType == ContentAvailableType.PlanetLevel && contentIDToUnlock[1] == 9)//si è sbloccato l'ultimo liv di un pianeta
        {
            // For {2,9}, planet 3 is unlocked with a notification and level {3,0} without one.
            // Planet IDs are not checked against the catalogue here, so keys for planets past the
            // last one are still stored.
            int[] contentItemID = { contentIDToUnlock[0] + 1 };//unlock next planet automatically
            UnlockContent(contentItemID, ContentAvailableType.Planet, true);
            contentItemID = new int[] { contentIDToUnlock[0] + 1, 0 };//unlock first level of next planet automatically
            UnlockContent(contentItemID, ContentAvailableType.PlanetLevel);


        }







    }

    #endregion




}
