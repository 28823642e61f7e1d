/*
 * Reads the KML resource paduliMarkers once and keeps each point Placemark as a string array of
 * name, latitude and longitude, with GetNodeByName searching that cached list.
 */
using System.Collections.Generic;
using UnityEngine;

using System.Globalization;
using System.Xml;

public class mKMLParser : MonoBehaviour
{
    private bool isNodeListCacheValid;

    public static mKMLParser current = null;

    private List<string[]> NodeList = new List<string[]>();

    void Awake()
    {
        current = this;
    }

    public List<string[]> GetKMLNodeList() {

        if (isNodeListCacheValid) return NodeList;

        return ParseKML();
    }

    public string[] GetNodeByName(string nodeName) {

        List<string[]> NodeList;

        NodeList = GetKMLNodeList();

        foreach (string[] item in NodeList) {
            // Returns the first exact name match, or null if none matches.
            if(item[0] == nodeName) {
               return item;
            }
        }

        return null;
    }
     public List<string[]> ParseKML()
    {
        string[] nodiKML = new string[3];

        TextAsset kmlData = (TextAsset)Resources.Load("paduliMarkers");

        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver keeps the parser from fetching external resources referenced by the
        // document.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(kmlData.text);

        XmlNodeList placeMarkList = xmlDoc.GetElementsByTagName("Placemark");

        foreach (XmlNode placeMark in placeMarkList)
        {
            if(placeMark["Point"] != null && placeMark["name"] != null) {
                string nodeName = placeMark["name"].InnerText.TrimEnd(new char[] { '\r', '\n' });
                // KML coordinates are ordered longitude, latitude and optional altitude, so index
                // 1 is latitude and index 0 is longitude.
                string[] nodeLatlon = placeMark["Point"].InnerText.Split(new char[] { ',' });

                float nodeLat =  float.Parse(nodeLatlon[1], CultureInfo.InvariantCulture);
                float nodeLon = float.Parse(nodeLatlon[0], CultureInfo.InvariantCulture);

                nodiKML = new string[3];
                nodiKML[0] = nodeName;
                nodiKML[1] = nodeLat.ToString();
                nodiKML[2] = nodeLon.ToString();

                 // NodeList is not cleared, so each call appends another full set; GetKMLNodeList
                 // calls this only while the cache flag is false.
                 NodeList.Add(nodiKML);
            }
        }

        isNodeListCacheValid = true;

        return NodeList;

    }
}
