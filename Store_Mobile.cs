/*
 * Sells in-app products and applies what each one grants, using the game's shared state in
 * MainScript, TrackEditor and SimpleInterfaceManager, and saving through PlayerPrefsX. GetPackName
 * and GetItemIDByName translate between an ItemToBuy number and its store product ID. Purchases
 * reach ProcessItemBought in two ways: the StoreManager's success event, and Update, which polls
 * BillingFacadeObject's status and handles the head of its purchasedList and refundedList queues.
 * Refunds reverse the grant, and when the player's coin balance cannot cover a coin pack,
 * TakeItemsBack removes owned parts by price before taking coins. RestorePurchases briefly routes
 * purchase-success events to RestoreItemBought until the restore ends or fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Store_Mobile : MonoBehaviour
{
    //Enumeration containing all the products that will be available for sale on the application
    public enum ItemToBuy
    {
        /// <summary>
        /// The numeric values double as the pack IDs that BuyItem and GetPackName take. Zero
        /// belongs to no member; GetItemIDByName returns 0 for an unknown product ID, and each
        /// switch sends it to its default branch or to no case at all.
        /// </summary>
        BasicCoinsPack = 1,
        GreatCoinsPack = 2,
        RichCoinsPack = 3,
        MillionaireCoinsPack = 4,
        PresidentialCoinsPack = 5,
        SupremeCoinsPack = 6,
        AdvancedLevelUnlock = 7,
        ProLevelUnlock = 8,
        TrackSet1 = 9,

        SpecialCar1 = 10,
        SpecialCar2 = 11,
        SpecialCar3 = 12,
        SpecialCar4 = 13,
        #region temp products
        /// <summary>
        /// Grants and refunds exactly the same track set as TrackSet1 in ProcessItemBought and
        /// ProcessRefund, under its own product ID.
        /// </summary>
        TestePack = 100,
        SampleCoinsPack = 101
        #endregion
    }

    //Enumeration containing the different types of products available for sale
    public enum ItemType
    {
        CoinPack = 1,
        PresetCar = 2
    }

    //App Store Product IDs names
    private const string BASIC_COINS_PACK = "com.galbelor.mobile.htrplus.basic_coins_pack";
    private const string GREAT_COINS_PACK = "com.galbelor.mobile.htrplus.great_coins_pack";
    private const string RICH_COINS_PACK = "com.galbelor.mobile.htrplus.rich__coins_pack";
    private const string MILLIONAIRE_COINS_PACK = "com.galbelor.mobile.htrplus.millionaire_coins_pack";
    private const string PRESIDENTIAL_COINS_PACK = "com.galbelor.mobile.htrplus.presidential_coins_pack";
    private const string SUPREME_COINS_PACK = "com.galbelor.mobile.htrplus.supreme_coins_pack";

    private const string UNLOCK_ADVANCED_LEVEL = "com.galbelor.mobile.htrplus.unlock_advanced_level";

    private const string UNLOCK_PRO_LEVEL = "com.galbelor.mobile.htrplus.unlock_pro_level";

    //editor extra track pack 1
    private const string EXTRA_TRACK_SET_1 = "com.galbelor.mobile.htrplus.trackset1";

    private const string TESTE_PACK = "com.galbelor.mobile.htrplus.test002";
    private const string SAMPLE_COINS_PACK = "com.galbelor.mobile.htrplus.sample_coinpack";

    /// <summary>
    /// The four special cars are the only products in nonConsumableItems and the only ones
    /// RestoreItemBought re-grants.
    /// </summary>
    private const string SPECIAL_CAR_1 = "com.galbelor.mobile.htrplus.special_car_1";
    private const string SPECIAL_CAR_2 = "com.galbelor.mobile.htrplus.special_car_2";
    private const string SPECIAL_CAR_3 = "com.galbelor.mobile.htrplus.special_car_3";
    private const string SPECIAL_CAR_4 = "com.galbelor.mobile.htrplus.special_car_4";

    //List with the IDs of the non-consumable products available for sale on the application
    private List<string> nonConsumableItems;

    /// <summary>
    /// Shared by BuyItem, which sets it before the request, Update, which sets it from the head of
    /// purchasedList, and ProcessItemBought, which reads it. PurchaseSuccessNotification does not
    /// set it, so that path grants whatever was stored last.
    /// </summary>
    private ItemToBuy itemToBuy;

    [HideInInspector]
    public ItemType itemType;

    /// <summary>
    /// In the editor branch of Update, a true value makes the stored itemToBuy get processed even
    /// when purchasedList is empty. Each processing pass resets it to false.
    /// </summary>
    private bool checkTransaction = false;

    private float time = 0;
    private float timeout = 0;

    /// <summary>
    /// Set true when the billing status comes back cancelled or failed, and cleared after a
    /// purchase is granted.
    /// </summary>
    private bool errorProblemItunes = false;
    private float timerToShowErrorMessage = 0;
    /// <summary>
    /// Singleton slot read through Instance; Awake fills it with the first instance.
    /// </summary>
    private static Store_Mobile _instance = null;
    private StoreManager m_storeManager;

    public static Store_Mobile Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Price of each car body, indexed like MainScript.Carenagem. TakeItemsBack subtracts it from
    /// the remaining refund when it removes that body. For example, removing Carenagem[8] takes
    /// 300000 off the debt.
    /// </summary>
    uint[] precoCarros = { 0, 0, 0, 40000, 60000, 70000, 90000, 200000, 300000, 500000, 500000, 500000, 500000, 500000, 500000, 500000 };
    /// <summary>
    /// Price per upgrade level, shared by Roda, Motor and Chassi at the same index. For example,
    /// removing Motor[4] takes 50000 off the debt.
    /// </summary>
    uint[] precoOutros = { 0, 3000, 10000, 25000, 50000, 55000 };

    void Awake()
    {
        // A second instance gives up the singleton slot by destroying its own component, and the
        // first stays in _instance.
        if (_instance != null && _instance != this)
        {
            Destroy(this);
        }
        else
        {
            _instance = this;
        }

        // Must be set here, because Unity calls OnEnable after Awake and RegisterBillingEvents
        // subscribes through the manager property.
        m_storeManager = StoreManager.Instance;
        nonConsumableItems = new List<string>()
        {
            SPECIAL_CAR_1,
            SPECIAL_CAR_2,
            SPECIAL_CAR_3,
            SPECIAL_CAR_4
        };

        m_storeManager.InitAndroidBilling();
    }

    /// <summary>
    /// Read-only access to the StoreManager captured in Awake; every request and event subscription
    /// in this class goes through it.
    /// </summary>
    public StoreManager manager
    {
        get { return m_storeManager; }
    }

    // Use this for initialization
    void Start()
    {

        checkTransaction = false;
        errorProblemItunes = false;
        timerToShowErrorMessage = 0;
        // Enables the queue polling in Update; nothing runs there until this is true.
        processList = true;

        m_storeManager.RequestNonConsumable(nonConsumableItems);
    }

    /// <summary>
    /// Slot 0 holds the lock object for the extra track set. It is hidden when the set is bought
    /// and shown again when it is refunded, and only when the array has at least one entry.
    /// </summary>
    public GameObject[] locks;
    public bool processList;
    /// <summary>
    /// Once a purchase pass runs, Update sets this true, and from then on it skips all polling,
    /// refunds included, until the flag is set false again.
    /// </summary>
    public bool earnedCoinsActive = false;
    /// <summary>
    /// Polls the billing facade once per frame. Each frame it handles at most one purchase from the
    /// head of purchasedList and one refund from the head of refundedList. The refund check runs in
    /// the same frame as a purchase pass, because earnedCoinsActive is only tested on entry.
    /// </summary>
    void Update()
    {
        if (!earnedCoinsActive)
        {
            if (processList)
            {
                // In the editor, a pending purchase is granted here and the method returns at
                // once, so the status checks and refund handling below wait for a later frame.
                if (Application.isEditor)
                {
                    if (checkTransaction || BillingFacadeObject.purchasedList.Count > 0)
                    {
                        if (BillingFacadeObject.purchasedList.Count > 0)
                        {
                            itemToBuy = GetItemIDByName(BillingFacadeObject.purchasedList[0]);//comprado
                        }

                        // The head entry is removed and the status reset only when the grant
                        // succeeds. After a failed grant the entry stays, but polling still stops
                        // through earnedCoinsActive.
                        if (ProcessItemBought())
                        {
                            errorProblemItunes = false;

                            if (BillingFacadeObject.purchasedList.Count > 0)
                            {
                                BillingFacadeObject.purchasedList.RemoveAt(0);
                            }

                            BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
                        }

                        checkTransaction = false;

                        earnedCoinsActive = true;
                        return;
                    }
                }

                // Enters on any finished transaction, whether succeeded, cancelled or failed, or
                // whenever a purchase is queued.
                if (BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO ||
                BillingFacadeObject.status == BillingFacadeObject.Estado.CANCELADO ||
                BillingFacadeObject.status == BillingFacadeObject.Estado.FALHA ||
                BillingFacadeObject.purchasedList.Count > 0)
                {
                    if (BillingFacadeObject.status == BillingFacadeObject.Estado.SUCESSO || BillingFacadeObject.purchasedList.Count > 0)
                    {
                        // A queued purchase with this ID is dropped and the status reset without
                        // granting anything; the return skips refund handling for this frame.
                        if ("com.galbelor.htr.test" == BillingFacadeObject.purchasedList[0])
                        {
                            BillingFacadeObject.purchasedList.RemoveAt(0);
                            BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
                            return;
                        }
                        else
                        {
                            // An unrecognised ID maps to 0, so ProcessItemBought returns false and
                            // the entry remains at the head of the queue.
                            itemToBuy = GetItemIDByName(BillingFacadeObject.purchasedList[0]);//comprado

                            if (ProcessItemBought())
                            {
                                errorProblemItunes = false;
                                BillingFacadeObject.purchasedList.RemoveAt(0);
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("ERRO");
                        errorProblemItunes = true;
                        timerToShowErrorMessage = 0;
                    }

                    // Every path through this block resets the status to IDLE and then stops
                    // further polling through earnedCoinsActive.
                    BillingFacadeObject.status = BillingFacadeObject.Estado.IDLE;
                    checkTransaction = false;

                    earnedCoinsActive = true;
                }

                // Refunds are handled one per frame from the head of the queue, in the order they
                // were queued.
                if (BillingFacadeObject.refundedList.Count > 0)
                {
                    if ("com.galbelor.htr.test" == BillingFacadeObject.refundedList[0])
                    {
                        BillingFacadeObject.refundedList.RemoveAt(0);
                        return;
                    }
                    else
                    {
                        Debug.Log("refund count: " + BillingFacadeObject.refundedList.Count);
                        ItemToBuy refundedItem = GetItemIDByName(BillingFacadeObject.refundedList[0]);
                        // On success, every equipment array and the coin balance are saved,
                        // because TakeItemsBack may have cleared parts and changed equipped slots
                        // without saving. On failure the entry stays at the head and is tried
                        // again, with a log line, on each frame that reaches this point.
                        if (ProcessRefund(refundedItem))
                        {
                            BillingFacadeObject.refundedList.RemoveAt(0);
                            PlayerPrefsX.SetIntArray("Equipamentos", MainScript.Equipamentos);
                            PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                            PlayerPrefsX.SetBoolArray("Chassi", MainScript.Chassi);
                            PlayerPrefsX.SetBoolArray("Roda", MainScript.Roda);
                            PlayerPrefsX.SetBoolArray("Motor", MainScript.Motor);
                            PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
                            PlayerPrefsX.Save();
                        }
                        else
                        {
                            Debug.Log("failed refund " + BillingFacadeObject.refundedList[0]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Grants the product in the itemToBuy field and returns whether it was a known product. Coin
    /// packs add a fixed amount, for example 160000 for RichCoinsPack. Level unlocks and the track
    /// set write a PlayerPrefs flag plus the matching in-memory state. Special cars switch on a
    /// Carenagem entry.
    /// </summary>
    private bool ProcessItemBought()
    {
        uint amountToAdd = 0;
        bool processed = false;
        switch (itemToBuy)
        {
            case ItemToBuy.BasicCoinsPack:
                amountToAdd = 30000;
                processed = true;
                break;
            case ItemToBuy.GreatCoinsPack:
                amountToAdd = 70000;
                processed = true;
                break;
            case ItemToBuy.RichCoinsPack:
                amountToAdd = 160000;
                processed = true;
                break;
            case ItemToBuy.MillionaireCoinsPack:
                amountToAdd = 350000;
                processed = true;
                break;
            case ItemToBuy.PresidentialCoinsPack:
                amountToAdd = 1000000;
                processed = true;
                break;
            case ItemToBuy.SupremeCoinsPack:
                amountToAdd = 2000000;
                processed = true;
                break;
            case ItemToBuy.SampleCoinsPack:
                amountToAdd = 500000;
                processed = true;
                break;
            case ItemToBuy.AdvancedLevelUnlock:
                PlayerPrefsX.SetInt("UnlockAdvancedLevel", 1);
                MainScript.UnlockedAdvancedLevel = 1;
                processed = true;
                break;
            case ItemToBuy.ProLevelUnlock:
                PlayerPrefsX.SetInt("UnlockProLevel", 1);
                MainScript.UnlockedProLevel = 1;
                processed = true;
                break;
            case ItemToBuy.TrackSet1:
            case ItemToBuy.TestePack:
                PlayerPrefsX.SetInt("editorExtraSet1", 1);
                // Hides the track-set lock object only if the locks array has an entry.
                if (locks.Length >= 1) locks[0].SetActiveRecursively(false);
                TrackEditor.extraSetUnlocked[0] = true;
                processed = true;
                break;
            case ItemToBuy.SpecialCar1:
                // Special cars 1 to 4 occupy Carenagem indexes 16 to 19; ProcessRefund and
                // RestoreItemBought use the same indexes.
                MainScript.Carenagem[16] = true;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
            case ItemToBuy.SpecialCar2:
                MainScript.Carenagem[17] = true;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
            case ItemToBuy.SpecialCar3:
                MainScript.Carenagem[18] = true;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
            case ItemToBuy.SpecialCar4:
                MainScript.Carenagem[19] = true;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
            // Covers 0 from an unknown product ID, so nothing is granted or saved and the caller
            // sees false.
            default:
                processed = false;
                break;
        }
        if (processed)
        {
            // Only coin packs set amountToAdd above zero. The balance is written back as an int
            // cast of the uint value, so a balance above int.MaxValue would be saved as a negative
            // number.
            if (amountToAdd > 0)
            {
                MainScript.addToGrana(amountToAdd);
                PlayerPrefsX.SetInt("grana", (int)MainScript.getGrana());
            }
            else if (itemToBuy == ItemToBuy.AdvancedLevelUnlock)
            {
                SimpleInterfaceManager.Instance.DIFFICULTY_ADVANCED_UNLOCKED = true;
            }
            else if (itemToBuy == ItemToBuy.ProLevelUnlock)
            {
                SimpleInterfaceManager.Instance.DIFFICULTY_PRO_UNLOCKED = true;
            }
            // The analytics event carries the product ID string. PlayerPrefsX.Save runs once here
            // and covers every key set in the switch above.
            SendStatistics.send(GetPackName((int)itemToBuy));
            PlayerPrefsX.Save();
        }
        else
        {
            Debug.Log("PURCHASE ERROR");
        }

        return processed;
    }


    /// <summary>
    /// Re-grants a non-consumable special car from its product ID. Here processed is set true only
    /// in the default branch, for products that are not special cars, and the method returns its
    /// negation. So true means a car's Carenagem entry was set and saved, and false means the ID
    /// was unknown or not restorable.
    /// </summary>
    private bool RestoreItemBought(string strItem)
    {
        bool processed = false;
        ItemToBuy packRestored = GetItemIDByName(strItem);
        // Zero is GetItemIDByName's result for an unknown ID.
        if ((int)packRestored > 0)
        {
            switch (packRestored)
            {
                case ItemToBuy.SpecialCar1:
                    MainScript.Carenagem[16] = true;
                    PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                    break;
                case ItemToBuy.SpecialCar2:
                    MainScript.Carenagem[17] = true;
                    PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                    break;
                case ItemToBuy.SpecialCar3:
                    MainScript.Carenagem[18] = true;
                    PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                    break;
                case ItemToBuy.SpecialCar4:
                    MainScript.Carenagem[19] = true;
                    PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                    break;
                default:
                    processed = true;
                    break;
            }
            if (!processed)
            {
                SendStatistics.send(GetPackName((int)packRestored));
                PlayerPrefsX.Save();
            }
            else
            {
                Debug.Log("RESTORE ERROR");
            }
        }
        else
        {
            print("Not a valid item");
        }
        return !processed;
    }

    /// <summary>
    /// Reverses a grant for the given product and returns false for unknown products. Level unlock
    /// and track set keys are deleted, not set to 0. It does not call PlayerPrefsX.Save itself;
    /// Update saves after it returns true.
    /// </summary>
    private bool ProcessRefund(ItemToBuy refundedItem)
    {
        bool processed = false;
        uint amountToRefund = 0;
        switch (refundedItem)
        {
            case ItemToBuy.BasicCoinsPack:
                amountToRefund = 30000;
                processed = true;
                break;
            case ItemToBuy.GreatCoinsPack:
                amountToRefund = 70000;
                processed = true;
                break;
            case ItemToBuy.RichCoinsPack:
                amountToRefund = 160000;
                processed = true;
                break;
            case ItemToBuy.MillionaireCoinsPack:
                amountToRefund = 350000;
                processed = true;
                break;
            case ItemToBuy.PresidentialCoinsPack:
                amountToRefund = 1000000;
                processed = true;
                break;
            case ItemToBuy.SupremeCoinsPack:
                amountToRefund = 2000000;
                processed = true;
                break;
            case ItemToBuy.SampleCoinsPack:
                amountToRefund = 500000;
                processed = true;
                break;
            case ItemToBuy.AdvancedLevelUnlock:
                PlayerPrefsX.DeleteKey("UnlockAdvancedLevel");
                MainScript.UnlockedAdvancedLevel = 0;
                processed = true;
                break;
            case ItemToBuy.ProLevelUnlock:
                PlayerPrefsX.DeleteKey("UnlockProLevel");
                MainScript.UnlockedProLevel = 0;
                processed = true;
                break;
            case ItemToBuy.TrackSet1:
            case ItemToBuy.TestePack:
                PlayerPrefsX.DeleteKey("editorExtraSet1");
                if (locks.Length >= 1)
                    locks[0].SetActive(true);
                TrackEditor.extraSetUnlocked[0] = false;
                processed = true;
                break;
            case ItemToBuy.SpecialCar1:
                MainScript.Carenagem[16] = false;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
            case ItemToBuy.SpecialCar2:
                MainScript.Carenagem[17] = false;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
            case ItemToBuy.SpecialCar3:
                MainScript.Carenagem[18] = false;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
            case ItemToBuy.SpecialCar4:
                MainScript.Carenagem[19] = false;
                PlayerPrefsX.SetBoolArray("Carenagem", MainScript.Carenagem);
                processed = true;
                break;
        }

        if (processed)
        {
            //substrair a grana
            if (amountToRefund > 0)
            {
                // The comparison is strict, so when the balance exactly equals the refund,
                // TakeItemsBack is called instead. For example, a 70000 refund with 20000 coins
                // calls TakeItemsBack(70000), which removes parts worth up to 70000 and then takes
                // the remainder from the coins.
                if (MainScript.getGrana() > amountToRefund)
                {
                    MainScript.subFromGrana(amountToRefund);
                }
                else TakeItemsBack(amountToRefund);
            }
            // Uses the same product-ID name as the purchase event, with a "Refunded_" prefix.
            SendStatistics.send("Refunded_" + GetPackName((int)refundedItem));

            Debug.Log("Refunded: " + GetPackName((int)refundedItem));
        }

        return processed;
    }

    /// <summary>
    /// Stores the product in itemToBuy before asking the manager, so a later success event or
    /// editor pass grants the right item. An unknown packID gives a null name, which the string
    /// switch in GetItemIDByName sends to its default, 0. The return value is the manager's answer
    /// to the request.
    /// </summary>
    public bool BuyItem(int packID)
    {
        string packName = GetPackName(packID);
        itemToBuy = GetItemIDByName(packName);
        return manager.RequestPurchase(packName);
    }

    /// <summary>
    /// Maps an ItemToBuy number to its store product ID, or returns null when the number matches no
    /// product.
    /// </summary>
    public string GetPackName(int packID)
    {
        string packName = string.Empty;
        switch (packID)
        {
            case (int)ItemToBuy.BasicCoinsPack:
                packName = BASIC_COINS_PACK;
                break;
            case (int)ItemToBuy.GreatCoinsPack:
                packName = GREAT_COINS_PACK;
                break;
            case (int)ItemToBuy.RichCoinsPack:
                packName = RICH_COINS_PACK;
                break;
            case (int)ItemToBuy.MillionaireCoinsPack:
                packName = MILLIONAIRE_COINS_PACK;
                break;
            case (int)ItemToBuy.PresidentialCoinsPack:
                packName = PRESIDENTIAL_COINS_PACK;
                break;
            case (int)ItemToBuy.SupremeCoinsPack:
                packName = SUPREME_COINS_PACK;
                break;
            case (int)ItemToBuy.AdvancedLevelUnlock:
                packName = UNLOCK_ADVANCED_LEVEL;
                break;
            case (int)ItemToBuy.ProLevelUnlock:
                packName = UNLOCK_PRO_LEVEL;
                break;
            case (int)ItemToBuy.TrackSet1:
                packName = EXTRA_TRACK_SET_1;
                break;
            case (int)ItemToBuy.SpecialCar1:
                packName = SPECIAL_CAR_1;
                break;
            case (int)ItemToBuy.SpecialCar2:
                packName = SPECIAL_CAR_2;
                break;
            case (int)ItemToBuy.SpecialCar3:
                packName = SPECIAL_CAR_3;
                break;
            case (int)ItemToBuy.SpecialCar4:
                packName = SPECIAL_CAR_4;
                break;
            case (int)ItemToBuy.TestePack:
                packName = TESTE_PACK;
                break;
            case (int)ItemToBuy.SampleCoinsPack:
                packName = SAMPLE_COINS_PACK;
                break;
            default:
                return null; //product don't exist
        }

        return packName;
    }

    /// <summary>
    /// Recovers a refund the coin balance cannot cover. Each loop pass removes one owned item, the
    /// most expensive that still fits within the remaining debt, and subtracts its price. Every
    /// removal is guarded by a check that the debt is at least that item's price, so the uint never
    /// wraps. The loop ends when the debt falls below 3000, the cheapest price, or when nothing
    /// small enough is owned. The leftover debt then comes out of the coins, which are capped at
    /// zero.
    /// </summary>
    void TakeItemsBack(uint amountSum)
    {
        // Example: a debt of 130000 with Carenagem[5] and Roda[4] owned. The first pass removes
        // body 5, leaving 60000. The next pass removes wheel level 4, leaving 10000. The third
        // pass finds nothing owned and breaks, and 10000 is taken from the coins, or all coins if
        // the balance is lower.
        while (amountSum >= 3000)
        {
            // Bodies 9 to 15 all cost 500000 and are taken from highest index down. If none are
            // owned, the pass falls through to the cheaper checks below.
            if (amountSum >= 500000)
            {
                if (MainScript.Carenagem[15])
                {
                    MainScript.Carenagem[15] = false;
                    amountSum -= precoCarros[15];
                    Debug.Log("take back carenagem" + 15);
                    continue;
                }
                else if (MainScript.Carenagem[14])
                {
                    MainScript.Carenagem[14] = false;
                    amountSum -= precoCarros[14];
                    Debug.Log("take back carenagem" + 14);
                    continue;
                }
                else if (MainScript.Carenagem[13])
                {
                    MainScript.Carenagem[13] = false;
                    amountSum -= precoCarros[13];
                    Debug.Log("take back carenagem" + 13);
                    continue;
                }
                else if (MainScript.Carenagem[12])
                {
                    MainScript.Carenagem[12] = false;
                    amountSum -= precoCarros[12];
                    Debug.Log("take back carenagem" + 12);
                    continue;
                }
                else if (MainScript.Carenagem[11])
                {
                    MainScript.Carenagem[11] = false;
                    amountSum -= precoCarros[11];
                    Debug.Log("take back carenagem" + 11);
                    continue;
                }
                else if (MainScript.Carenagem[10])
                {
                    MainScript.Carenagem[10] = false;
                    amountSum -= precoCarros[10];
                    Debug.Log("take back carenagem" + 10);
                    continue;
                }
                else if (MainScript.Carenagem[9])
                {
                    MainScript.Carenagem[9] = false;
                    amountSum -= precoCarros[9];
                    Debug.Log("take back carenagem" + 9);
                    continue;
                }
            }
            // The bodies priced from 300000 down to 60000 are tried in order. These branches do
            // not continue, so the pass ends and the while condition is re-checked.
            if (amountSum >= 300000 && MainScript.Carenagem[8])
            {
                MainScript.Carenagem[8] = false;
                amountSum -= precoCarros[8];
                Debug.Log("take back carenagem" + 8);
            }
            else if (amountSum >= 200000 && MainScript.Carenagem[7])
            {
                MainScript.Carenagem[7] = false;
                amountSum -= precoCarros[7];
                Debug.Log("take back carenagem" + 7);
            }
            else if (amountSum >= 90000 && MainScript.Carenagem[6])
            {
                MainScript.Carenagem[6] = false;
                amountSum -= precoCarros[6];
                Debug.Log("take back carenagem" + 6);
            }
            else if (amountSum >= 70000 && MainScript.Carenagem[5])
            {
                MainScript.Carenagem[5] = false;
                amountSum -= precoCarros[5];
                Debug.Log("take back carenagem" + 5);
            }
            else if (amountSum >= 60000 && MainScript.Carenagem[4])
            {
                MainScript.Carenagem[4] = false;
                amountSum -= precoCarros[4];
                Debug.Log("take back carenagem" + 4);
            }
            else
            {
                // At equal price the order is wheels, then engine, then chassis; each removal
                // continues at once to the next pass.
                if (amountSum >= 55000)
                {
                    if (MainScript.Roda[5])
                    {
                        MainScript.Roda[5] = false;
                        amountSum -= precoOutros[5];
                        Debug.Log("take back roda" + 5);
                        continue;
                    }
                    else if (MainScript.Motor[5])
                    {
                        MainScript.Motor[5] = false;
                        amountSum -= precoOutros[5];
                        Debug.Log("take back motor" + 5);
                        continue;
                    }
                    else if (MainScript.Chassi[5])
                    {
                        MainScript.Chassi[5] = false;
                        amountSum -= precoOutros[5];
                        Debug.Log("take back chassi" + 5);
                        continue;
                    }
                }
                if (amountSum >= 50000)
                {
                    if (MainScript.Roda[4])
                    {
                        MainScript.Roda[4] = false;
                        amountSum -= precoOutros[4];
                        Debug.Log("take back roda" + 4);
                        continue;
                    }
                    else if (MainScript.Motor[4])
                    {
                        MainScript.Motor[4] = false;
                        amountSum -= precoOutros[4];
                        Debug.Log("take back motor" + 4);
                        continue;
                    }
                    else if (MainScript.Chassi[4])
                    {
                        MainScript.Chassi[4] = false;
                        amountSum -= precoOutros[4];
                        Debug.Log("take back chassi" + 4);
                        continue;
                    }
                }
                // Body 3, priced at 40000, sits between upgrade levels 4 and 5 and level 3 in the
                // price order.
                if (amountSum >= 40000 && MainScript.Carenagem[3])
                {
                    MainScript.Carenagem[3] = false;
                    amountSum -= precoCarros[3];
                    Debug.Log("take back carenagem" + 3);
                }
                else
                {
                    if (amountSum >= 25000)
                    {
                        if (MainScript.Roda[3])
                        {
                            MainScript.Roda[3] = false;
                            amountSum -= precoOutros[3];
                            Debug.Log("take back roda" + 3);
                            continue;
                        }
                        else if (MainScript.Motor[3])
                        {
                            MainScript.Motor[3] = false;
                            amountSum -= precoOutros[3];
                            Debug.Log("take back motor" + 3);
                            continue;
                        }
                        else if (MainScript.Chassi[3])
                        {
                            MainScript.Chassi[3] = false;
                            amountSum -= precoOutros[3];
                            Debug.Log("take back chassi" + 3);
                            continue;
                        }
                    }
                    if (amountSum >= 10000)
                    {
                        if (MainScript.Roda[2])
                        {
                            MainScript.Roda[2] = false;
                            amountSum -= precoOutros[2];
                            Debug.Log("take back roda" + 2);
                            continue;
                        }
                        else if (MainScript.Motor[2])
                        {
                            MainScript.Motor[2] = false;
                            amountSum -= precoOutros[2];
                            Debug.Log("take back motor" + 2);
                            continue;
                        }
                        else if (MainScript.Chassi[2])
                        {
                            MainScript.Chassi[2] = false;
                            amountSum -= precoOutros[2];
                            Debug.Log("take back chassi" + 2);
                            continue;
                        }
                    }
                    // Level 1 is the last resort. If no level-1 part is owned while the debt is
                    // still at least 3000, the loop stops and the rest is charged to coins.
                    if (amountSum >= 3000)
                    {
                        if (MainScript.Roda[1])
                        {
                            MainScript.Roda[1] = false;
                            amountSum -= precoOutros[1];
                            Debug.Log("take back roda" + 1);
                        }
                        else if (MainScript.Motor[1])
                        {
                            MainScript.Motor[1] = false;
                            amountSum -= precoOutros[1];
                            Debug.Log("take back motor" + 1);
                        }
                        else if (MainScript.Chassi[1])
                        {
                            MainScript.Chassi[1] = false;
                            amountSum -= precoOutros[1];
                            Debug.Log("take back chassi" + 1);
                        }
                        else break;
                    }
                }
            }
        }
        // Caps the coin deduction at the current balance, so the coins reach zero and do not go
        // below it.
        if (amountSum > MainScript.getGrana())
        {
            MainScript.subFromGrana(MainScript.getGrana());
            Debug.Log("take back all coins");
        }
        else
        {
            MainScript.subFromGrana(amountSum);
            Debug.Log("take back coins" + amountSum);
        }

        // Equipamentos slot 0 indexes Carenagem, slot 8 Motor, slot 4 Roda and slot 1 Chassi. Any
        // equipped item that was just taken away is replaced with index 0 so the player is not
        // left wearing a removed part.
        if (!MainScript.Carenagem[MainScript.Equipamentos[0]])
        {
            MainScript.Equipamentos[0] = 0;
        }
        if (!MainScript.Motor[MainScript.Equipamentos[8]])
        {
            MainScript.Equipamentos[8] = 0;
        }
        if (!MainScript.Roda[MainScript.Equipamentos[4]])
        {
            MainScript.Equipamentos[4] = 0;
        }
        if (!MainScript.Chassi[MainScript.Equipamentos[1]])
        {
            MainScript.Equipamentos[1] = 0;
        }
    }

    /// <summary>
    /// Reverse of GetPackName. Static, so it works without an instance. Any unknown string, null
    /// included, returns 0, which is not an ItemToBuy member.
    /// </summary>
    public static ItemToBuy GetItemIDByName(string packName)
    {
        ItemToBuy productID;

        switch (packName)
        {
            case BASIC_COINS_PACK:
                productID = ItemToBuy.BasicCoinsPack;
                break;
            case GREAT_COINS_PACK:
                productID = ItemToBuy.GreatCoinsPack;
                break;
            case RICH_COINS_PACK:
                productID = ItemToBuy.RichCoinsPack;
                break;
            case MILLIONAIRE_COINS_PACK:
                productID = ItemToBuy.MillionaireCoinsPack;
                break;
            case PRESIDENTIAL_COINS_PACK:
                productID = ItemToBuy.PresidentialCoinsPack;
                break;
            case SUPREME_COINS_PACK:
                productID = ItemToBuy.SupremeCoinsPack;
                break;
            case UNLOCK_ADVANCED_LEVEL:
                productID = ItemToBuy.AdvancedLevelUnlock;
                break;
            case UNLOCK_PRO_LEVEL:
                productID = ItemToBuy.ProLevelUnlock;
                break;
            case EXTRA_TRACK_SET_1:
                productID = ItemToBuy.TrackSet1;
                break;
            case SPECIAL_CAR_1:
                productID = ItemToBuy.SpecialCar1;
                break;
            case SPECIAL_CAR_2:
                productID = ItemToBuy.SpecialCar2;
                break;
            case SPECIAL_CAR_3:
                productID = ItemToBuy.SpecialCar3;
                break;
            case SPECIAL_CAR_4:
                productID = ItemToBuy.SpecialCar4;
                break;
            case TESTE_PACK:
                productID = ItemToBuy.TestePack;
                break;
            case SAMPLE_COINS_PACK:
                productID = ItemToBuy.SampleCoinsPack;
                break;
            default:
                productID = 0; //product don't exist
                break;
        }

        return productID;
    }

    /// <summary>
    /// Restore purchases made. This is mandatory because if a person 
    /// re-install the app they cannot repurchase products
    /// </summary>
    public bool RestorePurchases()
    {
        // The restoration handlers are attached before the request so that callbacks arriving
        // during it already reach RestoreItemBought.
        RegisterRestorationEvents();

        bool purchasesSent = manager.RequestRestorePurchases();

        if (!purchasesSent)
        {
            print("Restore Purchases not sent");
        }

        return purchasesSent;
    }

    /// <summary>
    /// Register to receive notifications
    /// </summary>
    void OnEnable()
    {
        // Pairs with OnDisable, so handlers are attached only while the component is enabled.
        RegisterBillingEvents();
    }

    /// <summary>
    /// Unregister to stop receiving notifications
    /// </summary>
    void OnDisable()
    {
        UnregisterBillingEvents();
    }

    /// <summary>
    /// Register for handling purchase-related event notifications
    /// </summary>
    void RegisterBillingEvents()
    {
        // Each handler attached here has a matching removal in UnregisterBillingEvents, and the
        // two lists must stay in step.
        manager.PurchaseSuccessNotification += PurchaseSuccessNotification;
        manager.PurchaseCancelledNotification += PurchaseCancelledNotification;
        manager.PurchaseFailedNotification += PurchaseFailedNotification;
        manager.PurchasesDisabledNotification += PurchasesDisabledNotification;
        manager.ReceiptNotification += ReceiptReceivedNotification;
        manager.RestorePurchasesSuccessNotification += PurchasesRestoredSuccesNotification;
        manager.RestorePurchasesFailedNotification += PurchasesRestoredFailedNotification;
    }

    /// <summary>
    /// Unregister from purchase-related event notifications
    /// </summary>
    void UnregisterBillingEvents()
    {
        manager.PurchaseSuccessNotification -= PurchaseSuccessNotification;
        manager.PurchaseCancelledNotification -= PurchaseCancelledNotification;
        manager.PurchaseFailedNotification -= PurchaseFailedNotification;
        manager.PurchasesDisabledNotification -= PurchasesDisabledNotification;
        manager.ReceiptNotification -= ReceiptReceivedNotification;
        manager.RestorePurchasesSuccessNotification -= PurchasesRestoredSuccesNotification;
        manager.RestorePurchasesFailedNotification -= PurchasesRestoredFailedNotification;
    }

    /// <summary>
    /// Register for restoration related event notifications
    /// </summary>
    void RegisterRestorationEvents()
    {
        // Besides adding the restore-finished handlers, this swaps the purchase-success handler.
        // While a restore is running, each success event re-grants through RestoreItemBought
        // instead of ProcessItemBought, so consumable packs are not granted again.
        manager.RestorePurchasesSuccessNotification += RestorePurchasesSuccess;
        manager.RestorePurchasesFailedNotification += RestorePurchasesFailed;

        manager.PurchaseSuccessNotification -= PurchaseSuccessNotification;
        manager.PurchaseSuccessNotification += PurchaseRestoreNotification;
    }

    /// <summary>
    /// Unregister from restoration related event notifications
    /// </summary>
    void UnregisterRestorationEvents()
    {
        manager.RestorePurchasesSuccessNotification -= RestorePurchasesSuccess;
        manager.RestorePurchasesFailedNotification -= RestorePurchasesFailed;

        // Puts back the normal purchase handler that RegisterRestorationEvents swapped out.
        manager.PurchaseSuccessNotification += PurchaseSuccessNotification;
        manager.PurchaseSuccessNotification -= PurchaseRestoreNotification;
    }

    void PurchaseSuccessNotification(string aItemID)
    {
        print("Purchased");
        print("Response: " + aItemID);

        // The item ID argument is only printed; the grant uses the itemToBuy field.
        ProcessItemBought();
    }

    void PurchasesRestoredSuccesNotification(string response)
    {
        print("Restored items: " + response + ";");
        // The restore-success event carries a product ID and re-grants it directly, separately
        // from the per-item path through PurchaseRestoreNotification.
        RestoreItemBought(response);
    }

    void PurchasesRestoredFailedNotification(string response)
    {
        print("Restored failed: " + response + ";");
    }

    void PurchaseCancelledNotification(string aItemID)
    {
        print("Cancelled");
    }

    void PurchaseFailedNotification(string aItemID)
    {
        print("Failed");
    }

    void PurchasesDisabledNotification(string aResponse)
    {
        print("Purchases disabled");
    }

    private void ReceiptReceivedNotification(string aReceipt)
    {
        print("Notification received: " + aReceipt);
    }

    void RestorePurchasesSuccess(string response)
    {
        print("Purchase successfully restored");
        print("Response: " + response);

        // The flag lets only one timer run even if several success callbacks arrive.
        if (!waitingToEnd)
        {
            StartCoroutine(WaitForRestoration());
        }
    }

    bool waitingToEnd = false;
    /// <summary>
    /// Keeps the restoration handlers attached for 5 seconds after the first success, so item
    /// callbacks arriving in that window are still re-granted, and then restores the normal
    /// purchase handler.
    /// </summary>
    private IEnumerator WaitForRestoration()
    {
        waitingToEnd = true;
        yield return new WaitForSeconds(5);

        print("Unregistering");
        waitingToEnd = false;
        UnregisterRestorationEvents();
    }

    void RestorePurchasesFailed(string response)
    {
        print("Purchase restoration failed");
        print("Response: " + response);
        // On failure the normal purchase handler is restored at once, without the 5-second wait.
        UnregisterRestorationEvents();
    }

    void PurchaseRestoreNotification(string aItemID)
    {
        print("Item restored: " + aItemID + ";");
        // Active only while restoration events are registered; it replaces
        // PurchaseSuccessNotification during that time.
        RestoreItemBought(aItemID);
    }
}
