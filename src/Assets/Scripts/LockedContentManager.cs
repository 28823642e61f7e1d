/*
 * Keeps the record of unlocked contents in two forms. The persistent list,
 * MyDataManager.unlockedContentList.contentList, holds one string array per content as {ContentID,
 * date, categoria, sottocategoria}. It is saved on each AddUnlockedContentItem, and lookups by
 * code scan it in order. UnlockedContentListCache holds loaded MetaMediaContent objects; it is
 * built on demand by LoadUnlockedContentListCache and, once loaded, is kept in step by
 * AddUnlockedContentItem. Other scripts reach the instance through the static current, set in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class LockedContentManager : MonoBehaviour {
    // elenco dei contenuti sbloccati

    public List<MetaMediaContent> UnlockedContentListCache;
    /// <summary>
    /// False after Awake; LoadUnlockedContentListCache sets it true even when some items failed to
    /// load.
    /// </summary>
    public bool IsLoadedUnlockedContentListCache;
    public static LockedContentManager current;
    public Texture2D markerLockedTex;
    public Texture2D markerUnLockedTex;
    [SerializeField]
    private List<Texture2D> iconeSottocategoriaList;

    private void Awake()
    {
        // Callers must not use current before this Awake has run; a later instance overwrites it.
        current = this;
        UnlockedContentListCache = new List<MetaMediaContent>();
        IsLoadedUnlockedContentListCache = false;
    }

    /// <summary>
    /// Adds ten fixed IDs one at a time, so the persistent list is saved ten times; no duplicate
    /// check is made, so a second call appends them again.
    /// </summary>
    public void UnlockContentsAtFirstRun()
    {
        // A new object is created for every ID because the cache stores the reference; reusing one
        // object would make the entries share it.
        MetaMediaContent mmContent = new MetaMediaContent();

        mmContent.Load("E001SP");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E002MA");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E003SC");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E004BT");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E005CA");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E006NO");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E007SU");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E008SN");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E009ML");
        AddUnlockedContentItem(mmContent);

        mmContent = new MetaMediaContent();
        mmContent.Load("E010GI");
        AddUnlockedContentItem(mmContent);
    }


    public void AddUnlockedContentItem(MetaMediaContent content)
    {
        // aggiungo contenuto alla lista persistente
        System.DateTime myTime = System.DateTime.Now;
        // Date keeps only the day (time 00:00:00), and ToString formats it with the device's
        // current culture, so the stored text varies by locale.
        string timeString = myTime.Date.ToString();

        string[] newItem = new string[4] {
                content.ContentID,
                timeString,
                content.GetField("categoria"),
                content.GetField("sottocategoria")
            };


        // Saved right after the append, so every call writes to storage.
        MyDataManager.unlockedContentList.contentList.Add(newItem);
        MyDataManager.current.SaveUnlockedContentListData();

        // se la cache è istanziata, aggiungo il contenuto anche alla cache
        if (IsLoadedUnlockedContentListCache)
        {
            AddMetaContentToUnlockedContentListCache(content);
        }

        m_AppController.current.InvalidateAppCaches();
    }

    /// <summary>
    /// Verifica se il codice trovato è un contenuto sbloccato
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public bool IsUnlockedContentItem(string code)
    {
        // cerco tra i contenuti sbloccati 
        try
        {
            // Linear scan comparing index 0, the ContentID; the first match returns true.
            foreach (string[] item in MyDataManager.unlockedContentList.contentList)
            {
                if (item[0]== code)
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            // Any exception during the scan is logged here, and the method falls through to return
            // false.
            Debug.Log("LockedContentManager: GetUnlockedContentItem notFound: "+code);
        }
        
        return false;
    }

    /// <summary>
    /// restituisce le informazioni salvate del contenuto sbloccato
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public string[] GetUnlockedContentItemInfo(string code)
    {
        
                // cerco tra i contenuti sbloccati per codice
        foreach (string[] item in MyDataManager.unlockedContentList.contentList)
        {
            if (item[0] == code)
                    {
                        // Returns the stored array itself, not a copy, so changing it changes the
                        // persistent list in memory.
                        return item;
                    }
        }

        return null;

    }
	
	//Reads icon for subcategory
    public Texture2D GetIconxSubcategory ( string subcategory)
    {
        // Cerco la texture corrispondente alla sottocategoria salvata nei dati del contenuto
        foreach (Texture2D sub in iconeSottocategoriaList)
        {
            // Both names are trimmed but compared case-sensitively; a null subcategory throws
            // here.
            if (sub.name.Trim() == subcategory.Trim())
            {
                // Trovato: restituisco icona per sottocategoria
                return sub;
            }
        }
        // Non trovato: restituisco la texture standard (non dovrebbe mai accadere)
        return markerUnLockedTex;
    }

    /// <summary>
    /// restituisce la lista dei contenuti sbloccati
    /// </summary>
    /// <returns></returns>
    public List<MetaMediaContent> GetUnlockedContentList()
    {
        if (!IsLoadedUnlockedContentListCache)
        {
            // Lazy load: the first call builds the cache from the persistent list.
            LoadUnlockedContentListCache();
        }

        return UnlockedContentListCache;
    }

    /// <summary>
    /// carica la lista in memoria dei contenuti sbloccati
    /// </summary>
    public void LoadUnlockedContentListCache()
    {
        // Replaces the list, so a list obtained earlier from GetUnlockedContentList keeps its old
        // contents.
        UnlockedContentListCache = new List<MetaMediaContent>();

        Debug.Log("LockedContentManager - LoadUnlockedContentListCache_ LoadingCache... ");

        foreach (string[] item in MyDataManager.unlockedContentList.contentList)
        {
            // Per-item try: an ID that fails to load is logged and skipped, which leaves the cache
            // shorter than the persistent list.
            try
            {
                MetaMediaContent mm = new MetaMediaContent();
                mm.Load(item[0]);
                UnlockedContentListCache.Add(mm);
            }
            catch
            {
                Debug.Log("LockedContentManager - LoadUnlockedContentListCache_ ERRORE nel caricamento del contenuto: "+item[0]);
            }
        }
        IsLoadedUnlockedContentListCache = true;

        Debug.Log("LockedContentManager - LoadUnlockedContentListCache_ LOADED");
    }



    private void AddMetaContentToUnlockedContentListCache(MetaMediaContent newContent)
    {
        UnlockedContentListCache.Add(newContent);
    }

  
}
