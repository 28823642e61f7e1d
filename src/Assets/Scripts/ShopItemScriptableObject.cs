/*
 * Asset describing one shop product: display string key, icon, gems granted, consumability and a
 * product code for each store.
 */
using UnityEngine;

public class ShopItemScriptableObject : ScriptableObject {

    public string StringID;        
    public int Order;
    public Sprite Icon;
    public bool Highlight;
    public bool isNoAds;
    public int GiveGems;

    public bool isConsumable = true;


    ////////STOREKIT
    public string iOS_StoreCode;
    public string Android_StoreCode;
    public string Amazon_StoreCode;



}
