/*
 * Loads a tab-separated text resource for one content ID and keeps its rows as key-value strings
 * in the selected language, which are read later through GetField.
 */
using System.Collections.Generic;
using UnityEngine;


public class MetaMediaContent
{
    private TextAsset MetaMediaFile;
    public string ContentID;

    private List<string[]> LocalizedStrings;
    private List<string[]> contentParams;

    private string MetaMediaFileFolder = "metaMediaContents";

    private Dictionary<string, string> StringsData = new Dictionary<string, string>();

    /// <summary>
    /// Returns false if the resource is missing; StringsData is replaced before loading, so a
    /// failed load leaves no old fields behind.
    /// </summary>
    public bool Load(string contentID) {
        ContentID = contentID;

        string selectedLanguage = MyLocalizedStrings.current.selectedLanguage;

        StringsData = new Dictionary<string, string>();

        // For an ID such as abc the path is metaMediaContents/abc/abc.
        string metaMediaFileName = MetaMediaFileFolder + "/" + contentID + "/" + contentID;

        try {
            MetaMediaFile = (TextAsset)Resources.Load(metaMediaFileName);
        }
        catch {
            Debug.Log("Catch: metaMediaFileName NULLLLLLLL!!!!!!!!! contentID: " + contentID); return false;
        }



        if (MetaMediaFile != null) {
            var rawLines = MetaMediaFile.text.Split('\n');

            // Column 1 is the fallback when no header matches; e.g. a header of key, common, IT,
            // EN with EN selected gives index 3.
            int languageIndex = 1;
            string[] headerRow = rawLines[0].Split('\t');
            for (int i = 1; i < headerRow.Length; i++) {
                if (headerRow[i].Trim() == selectedLanguage.Trim()) {
                    languageIndex = i;
                    break;
                }                    
            }

            for (int i = 1; i < rawLines.Length; i++) {
                if (rawLines[i].Trim() != string.Empty) {
                    string[] element = rawLines[i].Split('\t');

                    // A non-empty column 1 holds a language-neutral value used as is; otherwise
                    // the language column is used, with literal \n sequences turned into line
                    // breaks.
                    if (element[1].Trim() != string.Empty) {
                        StringsData[element[0]] = element[1];
                    }
                    else {
                        StringsData[element[0]] = element[languageIndex].Replace("\\n", "\n");
                    }
                }
            }

        }
        else
        {
            Debug.Log("metaMediaFileName NULLLLLLLL!!!!!!!!! contentID: "+ contentID); return false;
        }

        return true;
    }


    public string GetField(string FieldName)
    {
        // A missing key throws KeyNotFoundException, which is caught here to return an empty
        // string.
        try { return StringsData[FieldName]; }
        catch {
            Debug.Log("MetaMediaContent ERROR: voce non trovata nel dizionario!! " + FieldName);
            return string.Empty;
        }
    }
    bool Reset() {
        return false;
    }
}
