/*
 * Keeps the itineraries named in the inspector and loads each one's name, description, icon and
 * comma-separated content IDs from a MetaMediaContent resource on first request. GetItinerario
 * loads one entry lazily, GetListaItinerari loads all of them once and marks the cache valid, and
 * GenerateItinerariProgress counts, once, how many unlocked contents belong to each itinerary. The
 * static current is set in Awake, and ListaItinerari exists only after Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class mItinerariManager : MonoBehaviour
{
    public static mItinerariManager current;

    [SerializeField] List<string> ItinerariFileNames;

    [SerializeField] Sprite defaultIcon;
    [SerializeField] List<Sprite> IconsList;

    private List<mItinerario> ListaItinerari;

    public bool IsCacheValid, IsProgressionCacheValid;

    private void Awake() {
        current = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // Entries start as placeholders holding only the filename, with IsLoaded false.
        ListaItinerari = new List<mItinerario>();

        foreach (string fName in ItinerariFileNames) {
            mItinerario tmpItinerario = new mItinerario();

            tmpItinerario.filename = fName;


            ListaItinerari.Add(tmpItinerario);
        }
    }

    public mItinerario GetItinerario(string filename) {


        for (int i = 0; i < ListaItinerari.Count; i++) {
            if (ListaItinerari[i].filename == filename) {
                if(ListaItinerari[i].IsLoaded) {
                    return ListaItinerari[i];
                }
                else {
                    mItinerario itinerario = LoadItinerario(filename);
                    // On failure the placeholder stays in the list and null is returned.
                    if (itinerario != null) ListaItinerari[i] = itinerario;
                    return itinerario;
                }
            }
        }

        Debug.Log("mItinerariManager GetItinerario ERROR Itinerario not FOUND: " + filename);
        return null;
    }


    mItinerario LoadItinerario(string filename) {
        
        try {
            MetaMediaContent metaMediaContent = new MetaMediaContent();
            // The result of Load is not checked; with a missing file every GetField returns an
            // empty string, so the itinerary still comes back with IsLoaded true and a
            // contentsList holding one empty string.
            metaMediaContent.Load(filename);

            mItinerario itinerario = new mItinerario {
                filename = filename,
                name = metaMediaContent.GetField("nome"),
                description = metaMediaContent.GetField("descrizione"),
                icon = metaMediaContent.GetField("icona"),
                contentString = metaMediaContent.GetField("codiceContenuto"),
                contentsList = (metaMediaContent.GetField("codiceContenuto").Split(',')),
                IsLoaded = true
            };

            return itinerario;
        }
        catch {
            Debug.Log("mItinerariManager ERRORLoadItinerario  Itinerario not FOUND: " + filename);
            return null;
        }
    }

    public List<mItinerario> GetListaItinerari() {

        if (IsCacheValid) return ListaItinerari;

        for (int i = 0; i < ListaItinerari.Count; i++) {
            // Reloads every entry and keeps the old one when loading returns null.
            ListaItinerari[i] = LoadItinerario(ListaItinerari[i].filename) ?? ListaItinerari[i];
        }

        IsCacheValid = true;
        return ListaItinerari;
    }

    public void GenerateItinerariProgress() {
        if (IsProgressionCacheValid) return;

        if (!IsCacheValid) GetListaItinerari();

        var unlockedList = LockedContentManager.current.GetUnlockedContentList();
        int totalCount = 0;
        int matchCount = 0;

        // Each unlocked content adds 1 to every itinerary that lists its ID; totalCount is
        // unlocked contents times itineraries, e.g. 3 and 4 give 12.
        foreach (MetaMediaContent element in unlockedList) {
            for (int i = 0; i < ListaItinerari.Count; i++) {
                totalCount++;
                if (ListaItinerari[i].IsLoaded && System.Array.IndexOf(ListaItinerari[i].contentsList, element.ContentID) >= 0) {
                    // unlockedProgress is not reset here; the IsProgressionCacheValid guard stops
                    // repeat counting unless that public flag is cleared.
                    ListaItinerari[i].unlockedProgress += 1;
                    matchCount++;
                }
            }
        }

        IsProgressionCacheValid = true;
        Debug.Log("mItinerariManager GenerateItinerariProgress TOTAL count: " + totalCount + " matches: " + matchCount);

    }

    /// <summary>
    /// Returns the first sprite whose name matches exactly, or defaultIcon if none does.
    /// </summary>
    public Sprite GetIconByName (string iconName) {
        foreach (Sprite element in IconsList) {
            if (element.name == iconName) {
                return element;
            }
        }
        return defaultIcon;
    }

}
