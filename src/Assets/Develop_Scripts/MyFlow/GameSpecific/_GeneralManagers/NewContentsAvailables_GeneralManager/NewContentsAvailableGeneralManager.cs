using UnityEngine;
using System;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class NewContentsAvailableGeneralManager : MonoBehaviour {
    public static NewContentsAvailableGeneralManager current;

    //Constructor Method()===============================================================================================
    void Awake()
    {
        current = this;
    }

    //Use this for initialization
    void Start()
    {
    }

    //GENERAL METHODS=======================================================================
    public void AddContentAvailable(ContentAvailableItem newItem)
    {
        Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 0");
        if (newItem.IDArray != null)
        {
            if (newItem.IDArray.Length > 1)
            {
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 1");
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable item: " + newItem.type + " IDArray: " + newItem.IDArray[0].ToString() + "_" + newItem.IDArray[1].ToString());
            }
            else
            {
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 2");
                Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable item: " + newItem.type + " IDArray: " + newItem.IDArray[0].ToString());
            }
        }
        else
        {
            Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable 3");
            Debug.Log("NewContentsAvailableGeneralManager AddContentAvailable item Params: " + newItem.type + " Content_Params: " + newItem.Content_Params.ToString());
        }

        MyDataManager.newContentsAvailableList.contentList.Add(newItem);
        isCacheValid = false;
        MyDataManager.current.SaveNewContentsAvailableList();
    }

    public ContentAvailableItem GetNextContentToShow()
    {
        actualContentIndex = 0;
        if (isCacheValid)
        {
            if (AreContentsAvailableFlag)
            {
                actualContentIndex = 0;
                while (actualContentIndex < MyDataManager.newContentsAvailableList.contentList.Count)
                {
                    if (getGOFromString(MyDataManager.newContentsAvailableList.contentList[actualContentIndex]) != null)
                    {
                        return MyDataManager.newContentsAvailableList.contentList[actualContentIndex];
                    }
                    else
                    {
                        actualContentIndex++;
                    }
                }
                return null;
            }
            else
            {
                return null;
            }
        }
        else
        {
            UpdateNewContentsAvailable();
            return GetNextContentToShow();
        }
    }

    public void RemoveLastContentFromList()
    {
        isCacheValid = false;
        MyDataManager.newContentsAvailableList.contentList.RemoveAt(actualContentIndex);
        MyDataManager.current.SaveNewContentsAvailableList();
    }

    //CONTENTS AVAILABLE METHODS========================================================
    void LoadContentsAvailableFromStorage()
    {
        Debug.Log("NewContentsAvailableGeneralManager LoadContentsAvailableFromStorage Loading...");
        MyDataManager.current.LoadNewContentsAvailableList();
    }

    public bool AreContentsAvailable()
    {
        if (isCacheValid)
        {
            return AreContentsAvailableFlag;
        }
        else
        {
            Debug.Log("NewContentsAvailableGeneralManager Cache NOT VALID-Calculating it= ");
            UpdateNewContentsAvailable();
            return AreContentsAvailable();
        }
    }

    void UpdateNewContentsAvailable()
    {
        MyDataManager.current.LoadNewContentsAvailableList();
        int availableContents = 0;
        AreContentsAvailableFlag = false;
        if (MyDataManager.newContentsAvailableList != null && MyDataManager.newContentsAvailableList.contentList.Count > 0)
        {
            foreach (ContentAvailableItem contentToShow in MyDataManager.newContentsAvailableList.contentList)
            {
                if (getGOFromString(contentToShow) != null)
                {
                    availableContents++;
                    Debug.Log("NewContentsAvailableGeneralManager UpdateNewContentsAvailable: availableContents: " + availableContents.ToString());
                }
            }
            if (availableContents > 0)
            {
                AreContentsAvailableFlag = true;
            }
        }
        else
        {
            AreContentsAvailableFlag = false;
        }
        isCacheValid = true;
    }

    public GameObject getGOFromString(ContentAvailableItem mContentAvailableItem)
    {
        switch (mContentAvailableItem.type)
        {
            case ContentAvailableType.Avatar:
                return mAvatarsList.current.getPrefabByID(mContentAvailableItem.IDArray[0]);
            case ContentAvailableType.Planet:
                return mPlanetsList.current.GetPlanetPrefabByID(mContentAvailableItem.IDArray[0]);
            case ContentAvailableType.Achievement:
                return AchievementsManager.current.GetAchPlaceHolderForNewContentsAvailable(mContentAvailableItem.Content_Params);
            case ContentAvailableType.newAppVersion:
                return new GameObject("newAppVersion_PlaceHolder");
            case ContentAvailableType.GemGiftBox:
                return new GameObject("GemGiftBox_PlaceHolder");
            case ContentAvailableType.newUserRank:
                return new GameObject("newUserRank_PlaceHolder");

            default:
                Debug.Log("NewContentAvailableSceneGeneralManager getGOFromString Type not implemented: DO IT HERE!!!");
                break;
        }
        Debug.Log("NewContentAvailableSceneGeneralManager getGOFromString -OBject null->NOT YET PRESENT IN GAME: " + mContentAvailableItem.type + "@" + mContentAvailableItem.IDArray[0] + "...");
        return null;
    }

    //GENERAL VARS=============================================================================

    public IAppStates StateToGo;
    int actualContentIndex;

    public bool isCacheValid;
    bool AreContentsAvailableFlag;
}
