/*
 * Scene catalogue of avatars held as parallel, inspector-filled lists indexed by avatar ID: names,
 * prefabs and two sets of ScriptableObjects. Some lookups index directly and throw on a bad ID.
 * Others check the upper bound, then log and return null.
 */
using System.Collections.Generic;
using UnityEngine;


public class mAvatarsList : MonoBehaviour
{


    public static mAvatarsList current;

    [SerializeField]
    List<string> AvatarList = null;

    [SerializeField]
    List<GameObject> AvatarPrefabsList = null;

    [SerializeField]
    List<AvatarScriptableObject> AvatarScriptableObjectsList_0 = null;
    [SerializeField]
    List<AvatarScriptableObject> AvatarScriptableObjectsList = null;


    string StringID_Prefix = LockedContentsTypes.Avatar.ToString();

    void Awake()
    {
        current = this;
    }

    public List<GameObject> GetAvatarsPrefabsList()
    {
        return AvatarPrefabsList;
    }

    /// <summary>
    /// No bounds check here, unlike getPrefabByID, which logs and returns null.
    /// </summary>
    public GameObject GetAvatarPrefabByID(int ID)
    {
        return AvatarPrefabsList[ID];
    }



    public List<string> GetAvatarNamesList()
    {
        return AvatarList;
    }

    /// <summary>
    /// Difficulty 0 reads AvatarScriptableObjectsList and any other level reads the _0 list, so
    /// both lists need an entry for every avatar ID.
    /// </summary>
    public AvatarScriptableObject GetAvatarScriptableObjectByID(int ID)
    {

        if (AppSettingsGeneralManager.current.DifficultyLevel == 0)
            return AvatarScriptableObjectsList[ID];
        else
            return AvatarScriptableObjectsList_0[ID];

    }

    /// <summary>
    /// Returns the LockedContentsTypes.Avatar name, '_' and the listed avatar name. Only the upper
    /// bound is checked, so a negative ID throws.
    /// </summary>
    public string GetAvatarStringCodeByID(int ID)
    {
        if (AvatarList.Count > ID)
        {
            return StringID_Prefix + "_" + AvatarList[ID];
        }
        else
        {
            Debug.Log("Error getting GetAvatarStringCodeByID - index Overflow");
            return null;
        }
     

  
    }


    public GameObject getPrefabByID(int ID)
    {
        if (AvatarPrefabsList.Count > ID)
        {
            return AvatarPrefabsList[ID];
        }
        else
        {
            Debug.Log("Error getting getPrefabByID - index Overflow");
            return null;
        }
       
    }

    /// <summary>
    /// Matches the bare name from AvatarList, not the prefixed code, and returns the prefab at the
    /// first matching index.
    /// </summary>
    public GameObject getPrefabByStringID(string mStringID)
    {

        for (int i = 0; i < AvatarList.Count; i++)
        {
            if (AvatarList[i] == mStringID)
            {
                return getPrefabByID(i);
            }
        }

        Debug.Log("Error getting getPrefabByID - StringID not found: " + mStringID);
        return null;

    }


}
