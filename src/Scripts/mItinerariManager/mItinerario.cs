/*
 * Holds one itinerary's loaded fields and the count of unlocked contents filled in by
 * mItinerariManager.
 */
using UnityEngine;

public class mItinerario
{
    public string filename;
    public bool IsLoaded;

    public string name;
    public string description;
    public string icon;
    public string contentString;
    public string[] contentsList;

    public int unlockedProgress;
}
