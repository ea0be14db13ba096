/*
 * Connects the game to Unity IAP for twelve non-consumable products: nine box upgrades and three
 * spawn-speed upgrades. Awake starts store initialization, and OnInitialized stores the controller
 * that the other methods depend on. Until then, purchases log a failure and receipt checks return
 * false. Start waits for both the controller and a finished tutorial; CheckProduct then rebuilds
 * MinLevel, MaxLevel and SpawnTime in PlayerPrefsManager from receipts and upgrades the objects on
 * the stands. A buy call saves a callback and starts a purchase, and ProcessPurchase later runs
 * the callback for that product's group.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.SceneManagement;
using System.Collections;

public class PurchaserManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// These ids are registered in InitializePurchasing and matched in ProcessPurchase.
    /// SetBuildingAndSpeed rebuilds the same strings from "ccbox" or "ccspeed" plus a level, so the
    /// two have to change together for receipt checks to find the products.
    /// </summary>
    public static string kProductIDBox1 = "ccbox1";
    public static string kProductIDBox2 = "ccbox2";
    public static string kProductIDBox3 = "ccbox3";
    public static string kProductIDBox4 = "ccbox4";
    public static string kProductIDBox5 = "ccbox5";
    public static string kProductIDBox6 = "ccbox6";
    public static string kProductIDBox7 = "ccbox7";
    public static string kProductIDBox8 = "ccbox8";
    public static string kProductIDBox9 = "ccbox9";
    public static string kProductIDSpeed1 = "ccspeed1";
    public static string kProductIDSpeed2 = "ccspeed2";
    public static string kProductIDSpeed3 = "ccspeed3";

    /// <summary>
    /// Null until OnInitialized runs. WaitToCheck, ProductHasReceipt and ProductPrice all test it
    /// before use.
    /// </summary>
    IStoreController m_StoreController; 
    IExtensionProvider m_StoreExtensionProvider; 

    /// <summary>
    /// Set by the most recent BuyUpgradeBuilding or BuySpawnTime call and invoked with no arguments
    /// from ProcessPurchase. They are not cleared afterwards, so a later purchase in the same group
    /// runs the last stored callback unless a new one replaces it.
    /// </summary>
    public BuyAfterDo BuyUpgradeBuildingAfterDo;
    public BuyAfterDo BuyReduceSpawnTimeAfterDo;

    void Awake()
    {
        // The check keeps initialization from starting again if a controller is already stored.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }

    }
    void Start()
    {
        StartCoroutine(WaitToCheck());
    }

    /// <summary>
    /// Polls once per frame. If initialization fails or the tutorial is never finished, it keeps
    /// polling and CheckProduct never runs.
    /// </summary>
    IEnumerator WaitToCheck()
    {
        while(m_StoreController == null || !PlayerPrefsManager.IsFinishTutorial)
        {
            yield return null;
        }
        CheckProduct();
    }

    private void CheckProduct()
    {
        bool haveBuyBox = false;
        bool haveBuySpeed = false;

        // Receipts are applied to the active scene's stage, because both the id suffix and the
        // PlayerPrefsManager keys follow the build index.
        int stageNow = SceneManager.GetActiveScene().buildIndex;
        //建築物等級
        for (int i = 1; i <= 9; i++)
        {
            // Levels run from 1 to 9 in ascending order, so the highest owned box wins: with
            // receipts for levels 2 and 5, MinLevel is set to 3 and then to 6. Speed tiers also
            // override in order, so owning speed 1 and speed 3 leaves SpawnTime at 1.
            SetBuildingAndSpeed(stageNow, i, ref haveBuyBox, ref haveBuySpeed);
        }

        // With no box receipt, MinLevel drops back to 1; with one, this line writes back the value
        // already set. MaxLevel is left unchanged in both cases.
        PlayerPrefsManager.MinLevel = haveBuyBox ? PlayerPrefsManager.MinLevel : 1;

        // SpawnTime is reset the same way, back to the default of 10, when no speed receipt
        // exists.
        PlayerPrefsManager.SpawnTime = haveBuySpeed ? PlayerPrefsManager.SpawnTime : 10;
    }

    private void SetBuildingAndSpeed(int stage, int level, ref bool haveBuyBox, ref bool haveBuySpeed)
    {
        // Stage 1 checks ids such as "ccbox3"; any other stage checks the same id with a "b"
        // suffix, such as "ccbox3b".
        string extraWord = stage == 1 ? string.Empty : "b";
        //建築物等級
        if (ProductHasReceipt("ccbox" + level.ToString() + extraWord))
        {
            // A box receipt for level n makes MinLevel n + 1, and MaxLevel is raised when needed
            // so it is never below MinLevel.
            PlayerPrefsManager.MinLevel = level + 1;
            if (PlayerPrefsManager.MaxLevel < PlayerPrefsManager.MinLevel)
                PlayerPrefsManager.MaxLevel = PlayerPrefsManager.MinLevel;

            // Existing stand objects are upgraded right away, against the MinLevel just written.
            UpgradeBuildingInGame(stage);
            haveBuyBox = true;
        }
        //生產速度
        switch (level)
        {
            // Speed tiers map to spawn times as follows: 1 gives 5, 2 gives 3 and 3 gives 1.
            // Levels above 3 have no speed product.
            case 1:
                if (ProductHasReceipt("ccspeed" + level.ToString() + extraWord))
                {
                    PlayerPrefsManager.SpawnTime = 5;
                    haveBuySpeed = true;
                }
                break;
            case 2:
                if (ProductHasReceipt("ccspeed" + level.ToString() + extraWord))
                {
                    PlayerPrefsManager.SpawnTime = 3;
                    haveBuySpeed = true;
                }
                break;
            case 3:
                if (ProductHasReceipt("ccspeed" + level.ToString() + extraWord))
                {
                    PlayerPrefsManager.SpawnTime = 1;
                    haveBuySpeed = true;
                }
                break;
            default:
                break;
        }
    }

    void UpgradeBuildingInGame(int stage)
    {
        // Skips the work when called for a stage other than the active scene. When called from
        // CheckProduct, the two always match.
        if (SceneManager.GetActiveScene().buildIndex != stage)
            return;

        CatStand catStand = null;
        Cat cat = null;
        Box box = null;
        // Each stand is checked for a cat first, and its box is examined only when CatSit has no
        // children. Only the first child of each sit is looked at.
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            catStand = SingletonMono<CatObjectGroup>.Instance.CatStandList[i];

            if (catStand.CatSit.childCount > 0)
            {
                cat = catStand.CatSit.GetChild(0).GetComponent<Cat>();

                // Objects already at or above MinLevel are left alone.
                if (cat != null && cat.Level < PlayerPrefsManager.MinLevel)
                {
                    cat.IAPUpgradeCat();
                }

                cat = null;
            }
            else if (catStand.BoxSit.childCount > 0)
            {
                box = catStand.BoxSit.GetChild(0).GetComponent<Box>();

                if (box != null && box.SpawnLevel < PlayerPrefsManager.MinLevel)
                {
                    box.IAPUpgradeLevel();
                }
                    

                box = null;
            }
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // All twelve ids are registered as NonConsumable, so a purchased product keeps a receipt
        // that ProductHasReceipt can read.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(kProductIDBox1, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox2, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox3, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox4, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox5, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox6, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox7, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox8, ProductType.NonConsumable);
        builder.AddProduct(kProductIDBox9, ProductType.NonConsumable);

        builder.AddProduct(kProductIDSpeed1, ProductType.NonConsumable);
        builder.AddProduct(kProductIDSpeed2, ProductType.NonConsumable);
        builder.AddProduct(kProductIDSpeed3, ProductType.NonConsumable);

        // Initialization is asynchronous; the outcome arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyUpgradeBuilding(int level, BuyAfterDo buyAfterDo)
    {
        // The callback is stored before the scene and level checks, so it is replaced even when no
        // purchase starts. Purchases start only from build index 1, and levels outside 1 to 9 do
        // nothing.
        BuyUpgradeBuildingAfterDo = buyAfterDo;

        if(SceneManager.GetActiveScene().buildIndex == 1)
        {
            switch (level)
            {
                case 1:
                    BuyProductID(kProductIDBox1);
                    break;
                case 2:
                    BuyProductID(kProductIDBox2);
                    break;
                case 3:
                    BuyProductID(kProductIDBox3);
                    break;
                case 4:
                    BuyProductID(kProductIDBox4);
                    break;
                case 5:
                    BuyProductID(kProductIDBox5);
                    break;
                case 6:
                    BuyProductID(kProductIDBox6);
                    break;
                case 7:
                    BuyProductID(kProductIDBox7);
                    break;
                case 8:
                    BuyProductID(kProductIDBox8);
                    break;
                case 9:
                    BuyProductID(kProductIDBox9);
                    break;
                default:
                    break;
            }
        }        
    }

    public void BuySpawnTime(int level, BuyAfterDo buyAfterDo)
    {
        // Follows the same pattern for speed tiers 1 to 3, again only from build index 1.
        BuyReduceSpawnTimeAfterDo = buyAfterDo;

        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
            switch (level)
            {
                case 1:
                    BuyProductID(kProductIDSpeed1);
                    break;
                case 2:
                    BuyProductID(kProductIDSpeed2);
                    break;
                case 3:
                    BuyProductID(kProductIDSpeed3);
                    break;
                default:
                    break;
            }
        }
    }

    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The purchase finishes later, through ProcessPurchase on success or
                // OnPurchaseFailed otherwise.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore is attempted only on iPhone and macOS players; on any other platform this method
        // just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            
            // The callback's bool result is only logged. CheckProduct then reapplies whatever
            // receipts the controller now reports.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                
                CheckProduct();
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public bool ProductHasReceipt(string productID)
    {
        // Returns false before initialization and for any id the controller does not know.
        if (m_StoreController == null)
            return false;

        Product product = m_StoreController.products.WithID(productID);

        if (product != null)
        {
            return product.hasReceipt;
        }

        return false;
    }

    public string ProductPrice(string productID)
    {
        // Returns "Buy" when the store is not ready or the id is unknown; otherwise it returns the
        // store's localized price string.
        if (m_StoreController == null)
            return "Buy";

        Product product = m_StoreController.products.WithID(productID);

        if (product == null)
            return "Buy";

        return product.metadata.localizedPriceString;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Setting both fields makes IsInitialized true and lets WaitToCheck move on.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs. The controller stays null, so buy calls keep failing and WaitToCheck keeps
        // waiting.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// Box ids run BuyUpgradeBuildingAfterDo and speed ids run BuyReduceSpawnTimeAfterDo, when set.
    /// Any other id, including one with a "b" suffix, is only logged. Every path returns Complete,
    /// which tells Unity IAP the purchase is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox4, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox5, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox6, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox7, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox8, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDBox9, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyUpgradeBuildingAfterDo != null)
                BuyUpgradeBuildingAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSpeed1, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyReduceSpawnTimeAfterDo != null)
                BuyReduceSpawnTimeAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSpeed2, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyReduceSpawnTimeAfterDo != null)
                BuyReduceSpawnTimeAfterDo();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductIDSpeed3, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (BuyReduceSpawnTimeAfterDo != null)
                BuyReduceSpawnTimeAfterDo();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
       
        // Logs the store-specific id, not definition.id. No callback runs, so the stored AfterDo
        // delegates remain for the next purchase.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
