/*
 * Scene catalogue of planets held as parallel inspector lists indexed by planet ID: names,
 * prefabs, level counts, asset bundle names, LUT textures and skybox materials. It also builds and
 * parses planet and level string codes, which use the planet's numeric ID rather than its name.
 * Some getters index directly and throw on a bad ID. Others check the upper bound and log,
 * returning null or 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class mPlanetsList : MonoBehaviour
{


    public static mPlanetsList current;

    [SerializeField]
    List<string> PlanetsList = null;

    [SerializeField]
    List<GameObject> PlanetsObject = null;

    [SerializeField]
    List<int> LevelsXPlanets = null;

    [SerializeField]
    List<string> PlanetAssetBundleName = null;


    [SerializeField]
    List<Texture> PlanetLUTTexture = null;

    [SerializeField]
    List<Material> PlanetCubeBoxMaterials = null;

    string StringID_Planet_Prefix = LockedContentsTypes.Planet.ToString();
    string StringID_Level_Prefix = LockedContentsTypes.Level.ToString();

    void Awake()
    {
        current = this;
    }

    public List<GameObject> GetPlanetsPrefabsList()
    {
        return PlanetsObject;
    }

    public List<string> GetPlanetsNamesList()
    {
        return PlanetsList;
    }

    public string GetPlanetNameByID(int PlanetID)
    {
        return PlanetsList[PlanetID];
    }

    /// <summary>
    /// The code uses the ID itself, so ID 3 gives "Planet_3"; the name list is only consulted for
    /// the bound check.
    /// </summary>
    public string GetPlanetStringCodeByID(int ID)
    {

        if (PlanetsList.Count > ID)
        {
            return StringID_Planet_Prefix + "_" + ID;
        }
        else
        {
            Debug.Log("Error getting GetPlanetStringCodeByID - index Overflow");
            return null;
        }



    }


    /// <summary>
    /// Example: planet 2, level 5 gives "Planet_2@Level_5". Only the planet ID is bounds-checked;
    /// the level ID is written as given.
    /// </summary>
    public string GetLevelStringCodeByID(int PlanetID, int levelID)
    {

        if (PlanetsList.Count > PlanetID)
        {
            return StringID_Planet_Prefix + "_" + PlanetID + "@" + StringID_Level_Prefix + "_" + levelID;
        }
        else
        {
            Debug.Log("Error getting GetLevelStringCodeByID - Planet index Overflow");
            return null;
        }



    }



   



    /// <summary>
    /// Returns 0 instead of throwing for an ID past the end, so callers that divide by the result
    /// must handle 0.
    /// </summary>
    public int GetNumberOfLevelsXPlanetID(int ID)
    {


        if (LevelsXPlanets.Count > ID)
        {
            return LevelsXPlanets[ID];
        }
        else
        {
            Debug.Log("Error getting GetNumberOfLevelsXPlanetID - LevelsXPlanets index Overflow");
            return 0;
        }

    }

    public string GetPlanetAssetBundleNameByPlanetID(int ID)
    {
        return PlanetAssetBundleName[ID];
    }





    public GameObject GetPlanetPrefabByID(int ID)
    {
        if (ID < PlanetsObject.Count)
            return PlanetsObject[ID];

        Debug.Log("PIANETA non ancora presente nel gioco, ID: " + ID);
        return null;
    }


    /// <summary>
    /// Parses the second '_'-separated token as the planet ID, so "Planet_3" gives the prefab at
    /// index 3. A level code such as "Planet_2@Level_5" yields the token "2@Level", which fails to
    /// parse, so the method returns null. A string with no '_' has no second token, and the
    /// indexing throws.
    /// </summary>
    public GameObject GetPlanetPrefabByStringID(string mStringID)
    {

        char[] splitters = { '_' };

        int val;

        if (Int32.TryParse(mStringID.Split(splitters)[1], out val))
            return GetPlanetPrefabByID(val);

        Debug.Log("Error PlanetsObjectcasting to INT for stringID: " + mStringID);

        Debug.Log("Error PlanetsObject NOT FOUND for stringID: " + mStringID);
        return null;
    }

    //convert PLANET today_wire to today only
    public string GetPlanetStringNameFromStringID(string mStringID)
    {

        char[] splitters = { '_' };

        int val;

        // Parses the same way as GetPlanetPrefabByStringID, but the two failures differ: an ID
        // past the list returns null, while an unparsable token returns an empty string.
        if (Int32.TryParse(mStringID.Split(splitters)[1], out val))
        {
            if (val >= PlanetsList.Count)
            {
                Debug.Log("Requested planet does not exist yet! " + val);
                return null;

            }

            return PlanetsList[val];
        }


        Debug.Log("Error PlanetsObjectcasting to INT for stringID: " + mStringID);
        return string.Empty;
    }




    //planetLUTTexture
    public Texture getLUTTextureByID(int ID)
    {
        // Only the upper bound is checked; a negative ID throws.
        if (ID >= PlanetLUTTexture.Count)
        {
            Debug.Log("Requested getLUTTextureByID!  ERROR ID too big" + ID);
            return null;
        }

        return PlanetLUTTexture[ID];
    }


    //planet cube box
    public Material GetCubeBoxMaterialByID(int ID)
    {
        if (ID >= PlanetCubeBoxMaterials.Count)
        {
            Debug.Log("Requested GetCubeBoxMaterialByID!  ERROR ID too big" + ID);
            return null;
        }

        return PlanetCubeBoxMaterials[ID];
    }



}
