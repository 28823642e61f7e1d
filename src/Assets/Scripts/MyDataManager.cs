using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Loads and saves the game's persistent data as binary files under Application.persistentDataPath.
/// The static fields hold in-memory defaults until InitMe replaces them with the file contents.
/// Other scripts reach the instance through current, which is set in Awake.
/// </summary>
public class MyDataManager : MonoBehaviour
{

    public static MyDataManager current;    //override Singleton
    public static PlayerData playerData = new PlayerData();
    public static PlayerResources playerResources = new PlayerResources();
    public static HighScore highScore = new HighScore();
    public static PlanetsStatsList planetsStatsList = new PlanetsStatsList();
    public static UnlockedContentList unlockedContentList = new UnlockedContentList();

    public static NewContentsAvailableList newContentsAvailableList = new NewContentsAvailableList();

    private string PlayerDataFile;
    private string PlayerResourcesDataFile;
    private string HighScoreDataFile;
    private string PlanetsStatsDataFile;
    private string UnlockedContentListFile;

    private string NewAvailableContentsListFile;

    // Reads back only the types that the save files hold
    sealed class SaveFileBinder : SerializationBinder
    {
        /// <summary>
        /// Every type reachable from a saved object must be listed here, including the generic
        /// lists and enums. Any other type makes BindToType throw, so the load fails and that file
        /// is rewritten from defaults.
        /// </summary>
        static readonly Type[] SavedTypes = { typeof(PlayerData), typeof(QualitySetUp), typeof(PlayerResources), typeof(HighScore), typeof(List<ActualScore>), typeof(ActualScore), typeof(GameMode),
            typeof(PlanetsStatsList), typeof(List<PlanetStatItem>), typeof(PlanetStatItem), typeof(UnlockedContentList), typeof(List<string[]>),
            typeof(NewContentsAvailableList), typeof(List<ContentAvailableItem>), typeof(ContentAvailableItem), typeof(ContentAvailableType), typeof(ContentAvailabilityReason) };

        /// <summary>
        /// typeName comes without its own assembly, which arrives separately in assemblyName and is
        /// ignored, so a type is matched by full name only.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (Type type in SavedTypes)
                if (WithoutAssemblies(type.FullName) == WithoutAssemblies(typeName)) return type;
            throw new SerializationException("Type not allowed in a save file: " + typeName);
        }

        // List`1[[ActualScore, Game, Version=...]] -> List`1[[ActualScore]]: the writer may name a generic argument's assembly otherwise (mscorlib)
        static string WithoutAssemblies(string typeName)
        {
            // The pattern needs a closing bracket, so a name without generic arguments, such as
            // PlayerData, is returned unchanged.
            return Regex.Replace(typeName, @", [^\[\]]*\]", "]");
        }
    }

    void Awake()
    {
        MyDataManager.current = this;
        Debug.Log("FILE PATH: " + Application.persistentDataPath);
    }



    /// <summary>
    /// Must run after Awake of this object and of ArcadeLockedContentsManager, because a missing
    /// unlocked-content file calls ArcadeLockedContentsManager.current. Anything that reads the
    /// static data first, such as MyLocalizedStrings.InitMe reading appLanguage, sees only the
    /// defaults.
    /// </summary>
    public void InitMe()
    {
        //----------------------
        // per usare i Generics in file cs (anche per Visual Studio)
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        // Perrsistent data file paths
        PlayerDataFile = Application.persistentDataPath + "/PlayerData.dat";
        UnlockedContentListFile = Application.persistentDataPath + "/UnlockedContentListFile.dat";
        PlayerResourcesDataFile = Application.persistentDataPath + "/PlayerResourcesData.dat";
        HighScoreDataFile = Application.persistentDataPath + "/HighScoreData.dat";
        PlanetsStatsDataFile = Application.persistentDataPath + "/PlanetsStatsData.dat";

        NewAvailableContentsListFile = Application.persistentDataPath + "/NewAvailableContentsData.dat";

        //Carica i vari datafiles binary

        LoadPlayerData();
        LoadUnlockedContentListData();
        LoadPlayerResources();
        LoadHighScore();
        LoadPlanetsStats();
        LoadNewContentsAvailableList();
    }




    // CARICA UN FILE.DAT
    // (restituisce un Generic)
    private T LoadData<T>(T obj, string filePath)
    {
        // Check file existence and load
        if (File.Exists(filePath))
        {

            // A missing, empty or unreadable file gives default(T), which is null for the classes
            // used here. obj is never read; it is only overwritten by a successful load.
            FileInfo info = new FileInfo(filePath);
            // A zero-length file would make Deserialize throw, so it is treated like a missing
            // file without being opened.
            if (info.Length == 0)
            {
                return default(T);
            }
            else
            {


                // This is the object to use to serialize and deserialize our data so that it can be
                // saved to and loaded from a file
                BinaryFormatter bf = new BinaryFormatter { Binder = new SaveFileBinder() };
                // FileStream and File.Open are used to create a file handle in the specified location,
                // with the specified mode, and the specified access
                // Open PERRSISTENT MEMORY file
                FileStream file = File.Open(filePath, FileMode.Open);
                // Actual deserialization of the data from the file data source to the requested object
                try
                {
                    // The cast throws if the file holds another type. The catch turns that, a type
                    // rejected by SaveFileBinder, or corrupt data into a default result, and
                    // finally still closes the stream.
                    obj = (T)bf.Deserialize(file);
                }
                catch (Exception e)
                {
                    //Unreadable file, the default one is created
                    Debug.Log("filePath FILE NOT READABLE: " + filePath + " " + e.Message + " creating the default one");
                    return default(T);
                }
                finally
                {
                    // Don't forget to close the file so it can be read again
                    file.Close();
                }

                //File found, data loaded
                Debug.Log("filePath FILE LOADED: " + filePath);
                return obj;
            }
        }


        //The file doesn't exist
        Debug.Log("filePath FILE NOT FOUND: " + filePath + " creating the default one");
        return default(T);
    }


    //Save a data file.DAT
    private void SaveData<T>(T obj, string filePath)
    {
        // This is the object to use to serialize and deserialize our data so that it can be
        // saved to and loaded from a file
        BinaryFormatter bf = new BinaryFormatter();
        // FileStream and File.Open are used to create a file handle in the specified location,
        // with the specified mode, and the specified access

        //Create/Open and overwrite a file file
        FileStream file = File.Create(filePath);
        // File.Create has already truncated the file, so if Serialize throws, the file is left
        // empty or partial. The next LoadData then treats it as missing or unreadable.
        bf.Serialize(file, obj);
        // Don't forget to close the file so it can be read again
        file.Close();
    }



    /*
    PLAYER SETTINGS
    */

    //Save Player Data
    public void SavePlayerData()
    {
        SaveData(MyDataManager.playerData, PlayerDataFile);
    }
    public void LoadPlayerData()
    {
        PlayerData LoadedPlayerData = LoadData(MyDataManager.playerData, PlayerDataFile);

        // Null means missing, empty or unreadable. The current in-memory defaults are then
        // written, so the file exists on the next run. The other loaders follow the same rule.
        if (LoadedPlayerData != null)
        {
            MyDataManager.playerData = LoadedPlayerData;
            //File found! Data Loaded!
        }
        else
        {
            //File not found, create and save the default file.
            SavePlayerData();
        }
    }


    // PLAYER RESOURCES

    public void SavePlayerResources()
    {
        SaveData(MyDataManager.playerResources, PlayerResourcesDataFile);
    }
    public void LoadPlayerResources()
    {
        PlayerResources LoadedPlayerResources = LoadData(MyDataManager.playerResources, PlayerResourcesDataFile);

        if (LoadedPlayerResources != null)
        {
            MyDataManager.playerResources = LoadedPlayerResources;
            //File found! Data Loaded!
        }
        else
        {
            //File not found, create and save the default file.
            SavePlayerResources();
        }
    }


    // HIGH SCORES

    public void AddHighScore(ActualScore score)
    {
        // Appends with no de-duplication or size limit, and rewrites the whole high score file on
        // every call.
        MyDataManager.highScore.HighScoreList.Add(score);
        SaveHighscore();
    }
    public void SaveHighscore()
    {
        SaveData(MyDataManager.highScore, HighScoreDataFile);
    }
    public void LoadHighScore()
    {
        HighScore LoadedHighScore = LoadData(MyDataManager.highScore, HighScoreDataFile);

        if (LoadedHighScore != null)
        {
            MyDataManager.highScore = LoadedHighScore;
            //File found! Data Loaded!
            Debug.Log("HighScoreDataFile loaded!");
        }
        else
        {
            //File not found, create and save the default file.
            SaveHighscore();
        }
    }



    // PLANETSSTATS LEVELS


    public void UpdatePlanetStat(PlanetStatItem score)
    {
        // Replaces the stored entry with the same PlanetName and LevelNumber. The new item is
        // appended, so the order of StatsList changes.
        foreach (PlanetStatItem item in planetsStatsList.StatsList)
        {
            if (item.PlanetName == score.PlanetName && item.LevelNumber == score.LevelNumber)
            {
                planetsStatsList.StatsList.Remove(item);
                // The break is required: the list was just modified, so continuing the foreach
                // would throw InvalidOperationException. Only the first match is removed.
                break;
            }
        }

        planetsStatsList.StatsList.Add(score);
        SavePlanetsStats();
    }
    public void SavePlanetsStats()
    {
        SaveData(MyDataManager.planetsStatsList, PlanetsStatsDataFile);
    }

    public void LoadPlanetsStats()
    {
        PlanetsStatsList LoadedPlanetsStats = LoadData(MyDataManager.planetsStatsList, PlanetsStatsDataFile);

        if (LoadedPlanetsStats != null)
        {
            MyDataManager.planetsStatsList = LoadedPlanetsStats;
            //File found! Data Loaded!
            Debug.Log("PlanetsStatsList loaded!");

            foreach (PlanetStatItem item in planetsStatsList.StatsList)
            {

            }
        }
        else
        {
            //File not found, create and save the default file.
            SavePlanetsStats();
        }
    }




    //UnlockedContentList
    public void SaveUnlockedContentListData()
    {
        SaveData(MyDataManager.unlockedContentList, UnlockedContentListFile);
    }
    public void LoadUnlockedContentListData()
    {
        UnlockedContentList LoadedUnlockedContentList = LoadData(MyDataManager.unlockedContentList, UnlockedContentListFile);

        if (LoadedUnlockedContentList != null)
        {
            MyDataManager.unlockedContentList = LoadedUnlockedContentList;
            //File found! Data Loaded!
        }
        else
        {
            //File not found, create and save the default file.
            ArcadeLockedContentsManager.current.UnlockContentsAtFirstRun();
        }
        // Unlike the other loaders, this saves in both branches. The file is therefore rewritten
        // after UnlockContentsAtFirstRun as well as after a successful load.
        SaveUnlockedContentListData();
    }

    /// <summary>
    /// The first element of each entry is its content code. Returns the first entry with that code,
    /// or null when none matches.
    /// </summary>
    public string[] GetUnlockedContentItemInfo(string code){
        foreach (string[] item in unlockedContentList.contentList)
        {
            if(item[0] == code){

                return item;
            }
        }
        return null;

    }



    //NewContentsAvailableList
    public void SaveNewContentsAvailableList()
    {
        SaveData(MyDataManager.newContentsAvailableList, NewAvailableContentsListFile);
    }
    public void LoadNewContentsAvailableList()
    {
        NewContentsAvailableList LoadedNewContentsAvailableList = LoadData(MyDataManager.newContentsAvailableList, NewAvailableContentsListFile);

        if (LoadedNewContentsAvailableList != null)
        {
            MyDataManager.newContentsAvailableList = LoadedNewContentsAvailableList;
            //File found! Data Loaded!

            foreach (ContentAvailableItem item in newContentsAvailableList.contentList)
            {
                Debug.Log("ContentAvailableItem: " + item.type + "@" + string.Join("_", item.IDArray) + " Params" + item.Content_Params + " Reason:" + item.Reason);
            }


        }
        else
        {
            SaveNewContentsAvailableList();
        }
    }
}



//Qui ci vanno i dati che NON devono sparire ad ogni nuova partita.
[Serializable]
public class PlayerData{
    /// <summary>
    /// Null means no language has been chosen yet, and MyLocalizedStrings.InitMe then uses "EN".
    /// </summary>
    public string appLanguage = null;  //valori che superano la prima partita
    public bool isProVersion = false;
    public bool AutoAudioGuide = true;
    public bool ShowTutorial = false;
    public bool ShowSkipButton = false;
    public int ActualUserLevel = 1;
    public int AvatarSlotSelected = 0;
    public int PlanetSlotSelected = 0;
    public bool ActivateMusic = true;
    public bool ActivateSFX = true;
    public int DifficultyLevel = 0;
    public QualitySetUp ActualQualitySetup;

    /// <summary>
    /// Stored as the enum's name string, so this field needs no entry in SaveFileBinder.
    /// </summary>
    public string DeviceOrientation= UIChangeOrientation.Portrait.ToString();
    public bool HapticFeedback=true;

}









/// <summary>
/// BinaryFormatter writes every field of these [Serializable] classes. Renaming or removing a field
/// can make older save files fail to load, and those files are then replaced by defaults.
/// </summary>
[Serializable]
public class PlayerResources{
    public int gems=0;
    public int coins=0;
}

[Serializable]
public class HighScore{
    public List<ActualScore> HighScoreList = new List<ActualScore>();
}


[Serializable]
public class ActualScore
{
    public string PlanetName;
    public int LevelNumber;
    public System.DateTime startingTime;

    public int gemsCollected;
    public System.TimeSpan levelTime;

    public int score;

    public float percentComplete;
    public int levelStars;
    public GameMode gameMode;
    public double distance;
    public int DifficultyLevel;
}
[Serializable]
public class PlanetsStatsList{
    public List <PlanetStatItem> StatsList = new List<PlanetStatItem>();
}


[Serializable]
public class PlanetStatItem{

    public string PlanetName;
    public int LevelNumber;
    public int NumberOfDeaths;
    public TimeSpan TotalTimePlayed;
    public int StarsCollected;

}
[Serializable]
public class UnlockedContentList{
    public List<string[]> contentList = new List<string[]>();
}

[Serializable]
public class NewContentsAvailableList{
    public List<ContentAvailableItem> contentList = new List<ContentAvailableItem>();
}
[Serializable]
public class ContentAvailableItem{
    public ContentAvailableType type;
    public int[] IDArray;
    public string Content_Params;
    public ContentAvailabilityReason Reason;
}

[Serializable]
public class ContentListCache{
    public bool isValid = false;
}
