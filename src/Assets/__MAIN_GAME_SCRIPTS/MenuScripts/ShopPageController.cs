/*
 * Drives the in-app shop page. On start it requests the store's product list from
 * CrossPlatformNativesManager, polls until that request finishes, then spawns one item prefab per
 * configured ShopItemScriptableObject in Order sequence, followed by a restore button. A buy goes
 * either through a real store purchase, whose result arrives in OnDidFinishTransactionCALLBACK, or
 * straight to GiveProductToPlayer when real transactions are off. Queued external transactions and
 * restored purchases are granted through the same GiveProductToPlayer. RequestedProductToBuy and
 * LastTransactionDone carry the current product and transaction between these steps and into the
 * analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;
using UnityEngine.Assertions;
using System;
using DG.Tweening;
using Voxel_Busters_Documentation.StoreKit_Scripting;
using VoxelBusters.NativePlugins.Demo;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopPageController : MonoBehaviour
{    
    /// <summary>
    /// Resolved in Awake from m_AppController.current. It holds the back-navigation flag and the
    /// shopPageState queue of transactions that reached the app outside this page's own purchase
    /// flow.
    /// </summary>
    AppStatesManager mAppStatesManager;

    [SerializeField] GameObject RemoveADSItem_GO = null;

    [SerializeField] GameObject LoaderGO = null;

    /// <summary>
    /// Copied from CrossPlatformNativesManager once the product request succeeds. Every lookup
    /// between store products and ScriptableObjects searches this array, so it stays null until
    /// then.
    /// </summary>
    BillingProduct[] remoteProductsList;

    [SerializeField] GameObject ProductListContainer = null;

    /// <summary>
    /// Configured shop items. Each item's Order picks its slot in the list, and its
    /// Android_StoreCode links it to a fetched store product.
    /// </summary>
    [SerializeField] List<ShopItemScriptableObject> Product_SO_List;

    [SerializeField] GameObject ProductItemPrefab_default = null;
    [SerializeField] GameObject ProductItemPrefab_highlight = null;

    [SerializeField] GameObject RestorePurchaseButtonPrefab = null;

    /// <summary>
    /// Store product of the purchase or grant in progress. It is set before a real purchase and by
    /// the external and restore grants. GiveProductToPlayer reads it for the analytics price and
    /// currency.
    /// </summary>
    BillingProduct RequestedProductToBuy;
    /// <summary>
    /// Transaction whose receipt and identifier go into the analytics event. It is reset to null at
    /// each new buy request, so a fake purchase sends null receipt fields rather than an older
    /// transaction's.
    /// </summary>
    BillingTransaction LastTransactionDone;

    /// <summary>
    /// Prefix of the ObscuredPrefs keys that mark non-consumables as bought. A StringID of noads
    /// gives the key ShopPrefsPrefix_noads.
    /// </summary>
    string ShopPrefsPrefix = "ShopPrefsPrefix_";

    void Awake()
    {
        // m_AppController.current must already be set when this Awake runs.
        mAppStatesManager = m_AppController.current.GetComponent<AppStatesManager>();
    }

    // Start is called before the first frame update
    void Start()
    {
        InitPage();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps one copy of each handler while the
    /// page is enabled, so re-enabling the page does not attach a second copy.
    /// </summary>
    private void OnEnable()
    {
        //REGISTRA TuttE LE CALLBACK AL RIENTRO NEL MENU'
        CrossPlatformNativesManager.current.RegisterBillingCallBacks();
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransactionCALLBACK;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
    }

    private void OnDisable()
    {
        //RIMUOVE TuttE LE CALLBACK ALL'USCITA DAL MENU'
        CrossPlatformNativesManager.current.UnRegisterBillingCallBacks();
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransactionCALLBACK;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    /// <summary>
    /// Shows the loader, empties the container and starts both the product request and its polling
    /// coroutine. The coroutine builds the list and hides the loader later, so the loader stays on
    /// until the request finishes.
    /// </summary>
    void InitPage()
    {
        LoaderGO.SetActive(true);

        // Clear product list
        ClearProductListContainer();

        //start fetching products
        CrossPlatformNativesManager.current.RequestBillingProducts();
        StartCoroutine(CheckForProductRequest());

        // Players already on the pro version do not see the remove-ads item.
        if (MyDataManager.playerData.isProVersion)
        {
            RemoveADSItem_GO.SetActive(false);
        }
    }

    /// <summary>
    /// Checks the shared isProductRequestReady flag once per frame, at end of frame. On error it
    /// shows the generic error window; otherwise it stores the product array, waits one second and
    /// builds the list. Queued external transactions are granted only after this, because granting
    /// looks products up in remoteProductsList.
    /// </summary>
    IEnumerator CheckForProductRequest()
    {

        while (CrossPlatformNativesManager.current.isProductRequestReady == false)
            yield return new WaitForEndOfFrame();

        if (CrossPlatformNativesManager.current.hasProductRequestError == true)
        {
            Debug.Log("CheckForProductRequest ERROR!");
            OpenMessageWindow("GenericError");
        }
        else
        {
            remoteProductsList = CrossPlatformNativesManager.current.remoteProductsList;

            foreach (var bProd in remoteProductsList)
            {
                Debug.Log("PRODUCT  name:" + bProd.Name + " price:" + bProd.Price + " localizedPrice:" + bProd.LocalizedPrice + " productIdentifier:" + bProd.ProductIdentifier + " bprod.DeveloperPayload:" + bProd.DeveloperPayload);
            }                  

            yield return new WaitForSeconds(1.0f);

            //MOSTRA LA LISTA DEI PRODOTTI IN VENDITA
            ShowProductsList();

        }

        LoaderGO.SetActive(false);


        if (mAppStatesManager.shopPageState.ExternalTransactionsList.Count != 0)
        {
            GiveExternalPurchaseToPlayer();
        }

        yield return null;
    }

    /// <summary>
    /// Spawns items in Order sequence: slot i takes the first ScriptableObject whose Order equals
    /// i, for i from 0 to Count-1. With three items ordered 0, 1 and 5, only the first two appear,
    /// since slot 5 is never visited; if two items share an Order, only the first is shown. The
    /// restore button is always added last.
    /// </summary>
    void ShowProductsList()
    {
        for (int i = 0; i < Product_SO_List.Count; i++)
        {
            foreach (ShopItemScriptableObject ProdSO in Product_SO_List)
            {
                if (ProdSO.Order == i)
                {
                    //CONTROLLARE SE IL PRODOTTO PUO' ESSERE RIACQUISTATO O MENO
                    if (ProdSO.isConsumable == false && isProductAlreadyBought(ProdSO.StringID) == true)
                        break;


                    //SPAWNA PREFAB PRODOTTO
                    GameObject shopItem;
                    if (ProdSO.Highlight)
                        shopItem = Instantiate(ProductItemPrefab_highlight, ProductListContainer.transform);
                    else
                        shopItem = Instantiate(ProductItemPrefab_default, ProductListContainer.transform);

                    // The item's fields must all be set before InitMe, which is called last.
                    ShopItemPrefabManager singleProduct = shopItem.GetComponent<ShopItemPrefabManager>();
                    singleProduct.mShopPageController = this;
                    singleProduct.ItemSO = ProdSO;
                    singleProduct.Price = GetLocalizedPriceOfProduct(ProdSO);
                    singleProduct.InitMe();

                    break;
                }
            }
        }

        //SPAWNA RESTORE PURCHASE BTN
        GameObject _RestorePurchaseBTN;
        _RestorePurchaseBTN = Instantiate(RestorePurchaseButtonPrefab, ProductListContainer.transform);
        RestorePurchasesPrefabManager mRestorePurchasManager = _RestorePurchaseBTN.GetComponent<RestorePurchasesPrefabManager>();
        mRestorePurchasManager.InitMe(this);
    }

    /// <summary>
    /// Matches the ScriptableObject's store code against the fetched products and returns that
    /// product's localized price text. It returns an empty string when no fetched product matches.
    /// </summary>
    string GetLocalizedPriceOfProduct(ShopItemScriptableObject productSO)
    {
        string productIdentifierOfOS = string.Empty;
        productIdentifierOfOS = GetOSStringIdentifierFromShopItemSO(productSO);

        foreach (var bProd in remoteProductsList)
        {
            if (bProd.ProductIdentifier == productIdentifierOfOS)
            {
                return bProd.LocalizedPrice;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns false for any product never saved through SaveProductStringID, since the default is
    /// false.
    /// </summary>
    bool isProductAlreadyBought(string ProductStringID)
    {
        return ObscuredPrefs.GetBool(ShopPrefsPrefix + ProductStringID, false);
    }

    void SaveProductStringID(string ProductStringID)
    {
        ObscuredPrefs.SetBool(ShopPrefsPrefix + ProductStringID, true);
    }

    /// <summary>
    /// Destroys every child of the container, including an earlier restore button, so a rebuilt
    /// list does not duplicate entries. Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    void ClearProductListContainer()
    {
        foreach (Transform _child in ProductListContainer.transform)
        {
            Destroy(_child.gameObject);
        }
    }

    /// <summary>
    /// Entry point for a purchase. With MakeRealShopTransactions on, the store purchase runs in
    /// RealTransactionActions and granting waits for OnDidFinishTransactionCALLBACK. With it off,
    /// the product is granted at once without any store call.
    /// </summary>
    public void BuyRequestBTN(ShopItemScriptableObject productToBuy)
    {  
        LastTransactionDone = null;

        LoaderGO.SetActive(true);

        //SEND BUY TRANSACTION
        Debug.Log("ShopPageController BuyRequestBTN Called ProductToBUY:" + productToBuy.StringID);

        //Avvia Transazione VERA (se check attivo in editor)
        if (m_AppController.current.MakeRealShopTransactions)
        {
            Debug.Log("ShopPageController BuyRequestBTN REAL TRANSACTION REQUEST STARTED for ProductToBUY:" + productToBuy.StringID);
            //RICHIESTA TRANSAZIONE VERA
            StartCoroutine(RealTransactionActions(productToBuy));
        }
        else //Esegue Transazione FINTA
        {
            GiveProductToPlayer(productToBuy);
        }
    }

    /// <summary>
    /// Sets cannotGoToBackState while it waits, resolves the store product for the request, asks
    /// the native manager to buy it, then polls the same isProductRequestReady flag used by the
    /// product fetch. It does not grant the product; once the request reports ready it only clears
    /// the loader and the back flag.
    /// </summary>
    IEnumerator RealTransactionActions(ShopItemScriptableObject productToBuy)
    {
        mAppStatesManager.cannotGoToBackState = true;

        LoaderGO.SetActive(true);

        // Kept in a field because the purchase callback grants this product and analytics reads
        // its price, rather than using the transaction's own identifier.
        RequestedProductToBuy = GetBillingProductFromShopItemSO(productToBuy);

        CrossPlatformNativesManager.current.BuyItem(RequestedProductToBuy);

        while (CrossPlatformNativesManager.current.isProductRequestReady == false)
            yield return new WaitForEndOfFrame();

        if (CrossPlatformNativesManager.current.hasProductRequestError == true)
        {
            Debug.LogError("ShopPageController RealTransactionActions ERROR IN PURCHASING REQUEST!!!:" + productToBuy.StringID);
        }

        LoaderGO.SetActive(false);
        mAppStatesManager.cannotGoToBackState = false;

        yield return null;
    }

    /// <summary>
    /// Grants every queued transaction whose verification succeeded and whose state is PURCHASED or
    /// RESTORED, then clears the whole queue, including entries that were not granted. Grants pass
    /// restoringPurchase true, so they send no analytics event and do not reload the page.
    /// </summary>
    public void GiveExternalPurchaseToPlayer()
    {
        if (mAppStatesManager.shopPageState.ExternalTransactionsList.Count == 0)
            return;

        LoaderGO.SetActive(true);

        foreach (BillingTransaction _transactionElement in mAppStatesManager.shopPageState.ExternalTransactionsList)
        {
            Debug.Log("GiveExternalPurchaseToPlayer CALLED!");

            if (_transactionElement != null)
            {
                Debug.LogWarning("GiveExternalPurchaseToPlayer EXTERNAL PRODUCT PURCHASED!!!:" + _transactionElement.TransactionState);

                //New Store verification API!
                if (_transactionElement.VerificationState == eBillingTransactionVerificationState.SUCCESS)
                {

                    //New Store verification API!
                    if (_transactionElement.TransactionState == eBillingTransactionState.PURCHASED || _transactionElement.TransactionState == eBillingTransactionState.RESTORED)
                    {
                        LastTransactionDone = _transactionElement;

                        // The product is found by the transaction's identifier in
                        // remoteProductsList, so this must run after the product fetch has filled
                        // that array.
                        RequestedProductToBuy = Array.Find(remoteProductsList, p => p.ProductIdentifier == _transactionElement.ProductIdentifier);
                        GiveProductToPlayer(GetShopItemSOFromBillingProduct(RequestedProductToBuy), true);
                    }

                    Debug.LogWarning("GiveExternalPurchaseToPlayer eBillingTransactionVerificationState.SUCCESS!!!:" + _transactionElement.ProductIdentifier);

                }

                Debug.LogWarning("GiveExternalPurchaseToPlayer  _transaction != null!!!:" + _transactionElement.ProductIdentifier);

                Debug.Log("Product Identifier = " + _transactionElement.ProductIdentifier);
                Debug.Log("Transaction State = " + _transactionElement.TransactionState);
                Debug.Log("Verification State = " + _transactionElement.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _transactionElement.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _transactionElement.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _transactionElement.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _transactionElement.TransactionReceipt);

                if (_transactionElement.Error != null)
                {
                    Debug.Log("Error = " + _transactionElement.Error);
                }
            }
            else
            {
                Debug.LogWarning("GiveExternalPurchaseToPlayer OnDidFinishTransaction _transaction == null!!!:");
            }

        }

        //cancella la lista delle eventuali transazioni esterne
        mAppStatesManager.shopPageState.ExternalTransactionsList.Clear();


        LoaderGO.SetActive(false);
    }

    /// <summary>
    /// Handles the result of a purchase made from this page. While the external queue has entries,
    /// it returns at once and leaves them to GiveExternalPurchaseToPlayer. A verified PURCHASED
    /// transaction grants the product stored in RequestedProductToBuy. Any other state, or a failed
    /// verification, shows the generic error window; a null transaction is only logged.
    /// </summary>
    public void OnDidFinishTransactionCALLBACK(BillingTransaction _transaction)
    {


        if (mAppStatesManager.shopPageState.ExternalTransactionsList.Count != 0)
            return;


        Debug.Log("OnDidFinishTransactionCALLBACK CALLED!");

        if (_transaction != null)
        {

            //New Store verification API!
            if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
            {

                //New Store verification API!
                if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
                {
                    Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction PRODUCT PURCHASED!!!:" + _transaction.ProductIdentifier);

                    LastTransactionDone = _transaction;

                    GiveProductToPlayer(GetShopItemSOFromBillingProduct(RequestedProductToBuy));
                }
                else
                {
                    //Log an error
                    OpenMessageWindow("GenericError");
                }

                Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction eBillingTransactionVerificationState.SUCCESS!!!:" + _transaction.ProductIdentifier);

            }
            else
            {
                //Log an error
                OpenMessageWindow("GenericError");
            }

            Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction _transaction != null!!!:" + _transaction.ProductIdentifier);

            Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
            Debug.Log("Transaction State = " + _transaction.TransactionState);
            Debug.Log("Verification State = " + _transaction.VerificationState);
            Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
            Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
            Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
            Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);

            if (_transaction.Error != null)
            {
                Debug.Log("Error = " + _transaction.Error);
            }
        }
        else
        {
            Debug.LogWarning("CrossPlatformNativesManager OnDidFinishTransaction _transaction == null!!!:");
        }
    }

    /// <summary>
    /// Hides the loader, then applies the reward. A no-ads item sets isProVersion and saves player
    /// data; otherwise a consumable adds GiveGems to the gem total and saves resources. Every
    /// non-consumable is marked bought so ShowProductsList hides it next time. A normal purchase
    /// then re-enters the shop state to rebuild the page, while restore paths skip this so several
    /// grants do not each reload it.
    /// </summary>
    void GiveProductToPlayer(ShopItemScriptableObject productToGive, bool restoringPurchase = false)
    {
        LoaderGO.SetActive(false);

        if (productToGive.isNoAds)
        {
            MyDataManager.playerData.isProVersion = true;
            MyDataManager.current.SavePlayerData();

            mSoundsManager.current.PlayAppSound("SuccessBeep1");
            Debug.LogWarning("ShopPageController GiveProductToPlayer Called_ NOADS setted up correctly!!");
        }
        else if (productToGive.isConsumable)
        {
            MyDataManager.playerResources.gems += productToGive.GiveGems;
            Debug.LogWarning("ShopPageController GiveProductToPlayer Called_ gemsAdded:" + productToGive.GiveGems);
            MyDataManager.current.SavePlayerResources();

            mSoundsManager.current.PlayAppSound("SuccessBeep1");
        }

        if (!productToGive.isConsumable)
        {
            SaveProductStringID(productToGive.StringID);
        }

        //SEND DESIGN EVENT FOR PLAYER SHOPPING
        if (m_AppController.current.MakeRealShopTransactions == true && restoringPurchase == false)
        {
            // Only real purchases that are not restores send an analytics event. Price and
            // currency come from RequestedProductToBuy, and the receipt and transaction id come
            // from LastTransactionDone when it is set, otherwise they are null.
            string _receiptInfo = null;
            string transactionIdentifier = null;

            if (LastTransactionDone != null)
            {
                _receiptInfo = LastTransactionDone.TransactionReceipt;
                transactionIdentifier = LastTransactionDone.TransactionIdentifier;
            }

            InternalAnalyticsManager.current.SendTransactionEvent(productToGive.StringID, (decimal)RequestedProductToBuy.Price, RequestedProductToBuy.CurrencyCode,_receiptInfo, transactionIdentifier);

        }


        //APPENA ACQUISTATO IL RITORNO ALLA PAGINA SHOP E' UN RILOAD DELLA PAGINA STESSA
        if (restoringPurchase == false)
            mAppStatesManager.currentState.ToShopPage();
    }

    /// <summary>
    /// Reverse lookup from a store product to the first configured ScriptableObject with the same
    /// store code. It logs an error and returns null when none matches.
    /// </summary>
    ShopItemScriptableObject GetShopItemSOFromBillingProduct(BillingProduct bProd)
    {
        string fetchedOSProductIdentifier;

        foreach (var shopItemSO in Product_SO_List)
        {
            fetchedOSProductIdentifier = GetOSStringIdentifierFromShopItemSO(shopItemSO);

            if (fetchedOSProductIdentifier == bProd.ProductIdentifier)
            {
                return shopItemSO;
            }
        }

        Debug.LogError("GetShopItemSOFromBillingProduct ERROR: CORRISPONDENTE SCRPT-OBJ NON TROVATO PER BillingProduct:" + bProd.ProductIdentifier);

        return null;
    }

    /// <summary>
    /// Lookup from a ScriptableObject to the fetched store product with the same store code. It
    /// logs an error and returns null when that product was not in the fetched list.
    /// </summary>
    BillingProduct GetBillingProductFromShopItemSO(ShopItemScriptableObject ShopItemSO)
    {
        string fetchedOSProductIdentifier = GetOSStringIdentifierFromShopItemSO(ShopItemSO);
        foreach (var bProd in remoteProductsList)
        {
            if (bProd.ProductIdentifier == fetchedOSProductIdentifier)
            {
                return bProd;
            }
        }

        Debug.LogError("GetBillingProductFromShopItemSO ERROR: CORRISPONDENTE BILLING PRODUCT NON TROVATO PER SCRPT-OBJ:" + ShopItemSO.StringID);

        return null;
    }

    /// <summary>
    /// Returns the Android store code on every platform; all product matching in this class goes
    /// through this method.
    /// </summary>
    string GetOSStringIdentifierFromShopItemSO(ShopItemScriptableObject ShopItemSO)
    { 
        string productIdentifierOfOS = string.Empty;

        productIdentifierOfOS = ShopItemSO.Android_StoreCode;

        return productIdentifierOfOS;
    }

    /// <summary>
    /// Builds a localized message with buttons, each a two-element array holding the localized
    /// label and an action code such as BTN_RETRY, and hands it to m_AppController. GenericError
    /// gets two buttons and the OK messages one. Any other key opens the window with nothing filled
    /// in here.
    /// </summary>
    void OpenMessageWindow(string message)
    {

        MessageWindowContent _msgContent;
        _msgContent = new MessageWindowContent();

        string[] _btn1 = new string[2];
        string[] _btn2 = new string[2];
        Debug.Log("SHOPSceneController OpenMessageWindow called Action: " + message);
        switch (message)
        {


            case "GenericError":

                _msgContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("menuShop");
                _msgContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("ShopMsg_GenericError");

                _btn1[0] = MyLocalizedStrings.current.GetLocalizedString("inGameBTNRetry");
                _btn1[1] = "BTN_RETRY";
                _msgContent.ButtonsList.Add(_btn1);

                _btn2[0] = MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged");
                _btn2[1] = "BTN_OK";
                _msgContent.ButtonsList.Add(_btn2);

                break;

            case "TransactionOK":

                _msgContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("menuShop");
                _msgContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("ShopMsg_OK");

                _btn1[0] = MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged");
                _btn1[1] = "BTN_OK";
                _msgContent.ButtonsList.Add(_btn1);

                break;

            case "RestorePurchaseOK":

                _msgContent.MessageTitle = MyLocalizedStrings.current.GetLocalizedString("menuShop");
                _msgContent.MessageText = MyLocalizedStrings.current.GetLocalizedString("ShopMsg_PurchaseRecover_OK");

                _btn1[0] = MyLocalizedStrings.current.GetLocalizedString("labelAcknowledged");
                _btn1[1] = "BTN_OK";
                _msgContent.ButtonsList.Add(_btn1);

                break;

        }

        m_AppController.current.OpenMessageWindow(_msgContent);
    }

    /// <summary>
    /// Asks the native billing plugin to restore earlier purchases; the result arrives in
    /// OnDidFinishRestoringPurchases.
    /// </summary>
    public void RestorePurchases()
    {
        Debug.Log("ShopPageController RestorePurchases BTN Called");
        NPBinding.Billing.RestorePurchases();
    }

    /// <summary>
    /// An error string shows the generic error and stops. Otherwise each PURCHASED or RESTORED
    /// transaction is matched to the first ScriptableObject with its store code and granted with
    /// restoringPurchase true, which marks non-consumables as bought. The shop page is reloaded
    /// once after the loop, and not at all when the transaction array is null.
    /// </summary>
    private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        if (_error != null)
        {
            OpenMessageWindow("GenericError");

            Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error));
            return;
        }

        if (_transactions != null)
        {
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));

            foreach (var _transactionElement in _transactions)
            {
                Debug.Log("Product Identifier = " + _transactionElement.ProductIdentifier);
                Debug.Log("Transaction State = " + _transactionElement.TransactionState);
                Debug.Log("Verification State = " + _transactionElement.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _transactionElement.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _transactionElement.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _transactionElement.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _transactionElement.TransactionReceipt);

                if (_transactionElement.Error != null)
                {
                    Debug.Log("Error = " + _transactionElement.Error);
                }

                if(_transactionElement.TransactionState == eBillingTransactionState.PURCHASED || _transactionElement.TransactionState == eBillingTransactionState.RESTORED)
                {
                    foreach (var shopItemSO in Product_SO_List)
                    {                        
                        if (GetOSStringIdentifierFromShopItemSO(shopItemSO) == _transactionElement.ProductIdentifier)
                        {
                            // Set for each grant so the shared fields match the transaction
                            // currently being restored.
                            RequestedProductToBuy = GetBillingProductFromShopItemSO(shopItemSO);
                            LastTransactionDone = _transactionElement;
                            GiveProductToPlayer(shopItemSO, true);
                            break;
                        }
                    }
                }
            }

            mAppStatesManager.currentState.ToShopPage();

        }
    }

    public void BackButton_BTN()
    {
        mAppStatesManager.GoToBackState();
    } 
}
