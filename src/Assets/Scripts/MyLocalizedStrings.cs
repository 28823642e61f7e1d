/*
 * Loads a tab-separated table of translations from a Resources text asset and answers lookups by
 * key for the selected language. InitMe takes the language saved in player data, or "EN" when none
 * is saved, then builds the lookup. SetLanguage also stores and saves the choice, while
 * RefreshLanguage only reloads. InitMe reads MyDataManager.playerData, so it should run after that
 * data is loaded.
 */
using UnityEngine;

using System.Collections.Generic;


public class MyLocalizedStrings : MonoBehaviour {

    public static MyLocalizedStrings current;


    public string selectedLanguage;

    private TextAsset localizedStringsFile;
    private string localizedStringsFileName = "LocalizedStrings";
 

    /// <summary>
    /// Never cleared between loads: each load overwrites the keys it finds, and rows too short for
    /// the new column keep their earlier text.
    /// </summary>
    Dictionary<string, string> StringsData = new Dictionary<string, string>();

    void Awake()
    {
        MyLocalizedStrings.current = this;
    }

    public void InitMe()
    {
        if (MyDataManager.playerData.appLanguage != null)
        {
            selectedLanguage = MyDataManager.playerData.appLanguage;
        }
        else
        {
            //SET FIRST RUN:
            Debug.Log("is first run!!");
            selectedLanguage = "EN";
        }

        loadLanguagesFile();
    }
    public void SetLanguage(string language)
    {
        selectedLanguage = language;
        //Salva la scelta lingua
        MyDataManager.playerData.appLanguage = language;
        MyDataManager.current.SavePlayerData();

        loadLanguagesFile();
    }


    /// <summary>
    /// Only maps the device language to a code; it does not change selectedLanguage.
    /// </summary>
    public string getSystemLanguage()
    {
        Debug.Log("LOCALIZATION_ SYSTEMLANGUAGE: " + Application.systemLanguage);
        switch (Application.systemLanguage.ToString())
        {
            case "Italian":
                Debug.Log("LOCALIZATION_ DEFAULT LANGUAGE SET TO: Italian");
                return "IT";
            default:
                Debug.Log("LOCALIZATION_ DEFAULT LANGUAGE SET TO: English");
                return "EN";

        }
    }

    public void RefreshLanguage(string language)
    {
        selectedLanguage = language;
        loadLanguagesFile();
    }

    private void loadLanguagesFile()
    {
        try
        {
            localizedStringsFile = Resources.Load(localizedStringsFileName) as TextAsset;
        }
        catch
        {
            Debug.Log("localizedStringsFileName NULLLLLLLL!!!!!!!!! ");
        }

            if (localizedStringsFile != null)
            {
                Debug.Log("localizedStringsFile LOADED!!!!!!!!! ");
                string[] lines = localizedStringsFile.text.Split('\n');

                // The header row lists language codes from the second column on, with keys in the
                // first column.
                string[] firstline = lines[0].Split('\t');
                // Falls back to the first language column when no header matches; e.g. header
                // "KEY\tEN\tIT" with "IT" selected gives index 2.
                int languageIndex = 1;
                for (int i = 1; i < firstline.Length; i++)
                {
                    if (firstline[i].Trim() == selectedLanguage.Trim())
                    {
                        languageIndex = i;
                        break;
                    }
                }
                Debug.Log("localizedStrings Language Index: " + languageIndex.ToString());
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i].Trim() != string.Empty)
                    {
                        // Strips the carriage return left by Windows line endings before splitting
                        // into key and translations.
                        string[] cols = lines[i].TrimEnd('\r').Split('\t');

                        // Rows without a cell for this language are skipped; in kept cells a
                        // literal backslash-n becomes a line break.
                        if (cols.Length > languageIndex)
                            StringsData[cols[0]] = cols[languageIndex].Replace("\\n", "\n");
                    }
                }
            }
            else
            {
                Debug.Log("localizedStringsFile NULL!!!!!!!!! ");
            }
    }



    public string GetLocalizedString(string messageString)
    {
        try
        {
            // An absent key throws KeyNotFoundException, which is caught to log the key and return
            // an empty string.
            return StringsData[messageString];
        }
        catch
        {
            Debug.Log("LocalizedStrings, Chiave non trovata: " + messageString);
            return  string.Empty;
        }
    }


}
