/*
 * Sells three consumable point packs through Unity IAP and shows each step in a purchase panel.
 * Start hides the purchase button when offline and starts store setup, which registers the three
 * internal product names with their store IDs. OnInitialized then keeps the controller and fills
 * the three price labels. A Purchase method shows a loading state and asks the controller to buy.
 * The store answers through ProcessPurchase, which credits points and shows a thank-you popup, or
 * through OnPurchaseFailed, which shows a cancel message. The isLoading flag, set while a purchase
 * is pending, stops OpenPurchasePanel(false) from closing the panel.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class InAppPurcahse : SingletonMonoBehaviour<InAppPurcahse>, IStoreListener
{

    public const string PRODUCT_ID_10000PT = "net.mivanix.ojipockle.10000pt"; 
    public const string PRODUCT_ID_30000PT = "net.mivanix.ojipockle.30000pt"; 
    public const string PRODUCT_ID_50000PT = "net.mivanix.ojipockle.50000pt";
    public const string API_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY"; // Google Play Console > 機能 > Google Play のライセンス テスト
    /// <summary>
    /// Internal product names: AddProduct registers them, and ProcessPurchase compares against them
    /// to decide how many points to credit.
    /// </summary>
    private static string CONSUMABLE_ITEM_10000PT = "10000pt";
    private static string CONSUMABLE_ITEM_30000PT = "30000pt";
    private static string CONSUMABLE_ITEM_50000PT = "50000pt";

    /// <summary>
    /// True from LoadingPurchase until a result callback clears it; while true, a close request to
    /// OpenPurchasePanel is ignored.
    /// </summary>
    [ReadOnly]
    public bool isLoading = false;
    public Text pointText;
    [Header("アタッチ")]
    public GameObject purchaseBtn;
    public GameObject purchasePanel;
    public GameObject purchaseItemListUnit;
    public Text purchaseValueText1;
    public Text purchaseValueText2;
    public Text purchaseValueText3;
    public Text purchaseLoadingText;
    public Text purchaseCompleteText;
    public GameObject purchaseComfirmPopupBG;

    /// <summary>
    /// Both references are assigned only in OnInitialized, so they stay null until the store
    /// reports a successful setup.
    /// </summary>
    private IStoreController m_StoreController;
    private IExtensionProvider m_StoreExtensionProvider; 

    void Start()
    {
        //インターネットに接続されていないなら購入を無効にする
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            purchaseBtn.SetActive(false);
        }
        else
        {
            purchaseBtn.SetActive(true);
        }

        // The controller is null until OnInitialized runs; if it is already set, the prices are
        // shown directly without initializing again.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        else
        {
            Debug.Log("アプリ内課金 m_StoreController構築済み");
            // Labels are filled by position in products.all, so label 1 shows the first product in
            // that collection, label 2 the second and label 3 the third.
            purchaseValueText1.text = m_StoreController.products.all[0].metadata.localizedPriceString;
            purchaseValueText2.text = m_StoreController.products.all[1].metadata.localizedPriceString;
            purchaseValueText3.text = m_StoreController.products.all[2].metadata.localizedPriceString;
        }
    }

    //パネルを表示と非表示
    public void OpenPurchasePanel(bool isOpen)
    {
        if (isOpen)
        {
            AdManager.Instance.HideBanner();
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_sendMessage);
            // Lowers the music while the panel is open, e.g. a stored setting of 10 gives 10 × 0.1
            // × 0.2 = 0.2 here, against 1.0 once the panel is closed.
            SoundManager.Instance.audioBGM.volume = PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f * 0.2f;
            purchasePanel.SetActive(true);
            StartCoroutine(SystemManager.FadeBlack(purchasePanel, 0.3f, 0.8f, true));
            SystemManager.PopUpPanel(purchaseItemListUnit, true);
            purchaseComfirmPopupBG.SetActive(false);
            // Clears any earlier loading or notice state so the panel opens on the item list.
            isLoading = false;
            purchaseLoadingText.gameObject.SetActive(false);
        }
        else if (isLoading == false)
        {
            // Restores the normal volume of setting × 0.1; this branch runs only when no purchase
            // is pending.
            SoundManager.Instance.audioBGM.volume = PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f;
            purchasePanel.SetActive(false);
            AdManager.Instance.ShowBanner();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        // Each pack is added as a Consumable under its internal name, with the same store ID used
        // for both app stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(API_KEY);  //グーグル認証用
        builder.AddProduct(CONSUMABLE_ITEM_10000PT, ProductType.Consumable, new IDs(){ { PRODUCT_ID_10000PT, AppleAppStore.Name, GooglePlay.Name }});
        builder.AddProduct(CONSUMABLE_ITEM_30000PT, ProductType.Consumable, new IDs(){ { PRODUCT_ID_30000PT, AppleAppStore.Name, GooglePlay.Name }});
        builder.AddProduct(CONSUMABLE_ITEM_50000PT, ProductType.Consumable, new IDs(){ { PRODUCT_ID_50000PT, AppleAppStore.Name, GooglePlay.Name }});
        
        // Initialization finishes later: the store calls OnInitialized or OnInitializeFailed on
        // this listener.
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so this is false before that callback
        // arrives.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Purchase10000pt()
    {
        // The offline check comes before the loading state, so a tap without a connection shows a
        // message instead of a pending purchase.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoticeNetworkConnect();
        }
        else
        {
            LoadingPurchase();
            BuyProductID(CONSUMABLE_ITEM_10000PT);
        }
    }

    public void Purchase30000pt()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoticeNetworkConnect();
        }
        else
        {
            LoadingPurchase();
            BuyProductID(CONSUMABLE_ITEM_30000PT);
        }
    }

    public void Purchase50000pt()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NoticeNetworkConnect();
        }
        else
        {
            LoadingPurchase();
            BuyProductID(CONSUMABLE_ITEM_50000PT);
        }
    }

    /// <summary>
    /// Hides the item list and shows "Loading..." while the store handles the request.
    /// </summary>
    public void LoadingPurchase()
    {
        purchaseItemListUnit.SetActive(false);
        isLoading = true;
        purchaseLoadingText.text = "Loading...";
        purchaseLoadingText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves isLoading false so the player can still close the panel after the connection message.
    /// </summary>
    private void NoticeNetworkConnect()
    {
        purchaseItemListUnit.SetActive(false);
        isLoading = false;
        purchaseLoadingText.text = SystemManager.Instance.StringTranslationText("インターネット接続を確認してください", "Can't connect to the Internet.", "Can't connect to the Internet.", "Can't connect to the Internet.");
        purchaseLoadingText.gameObject.SetActive(true);
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);
    }

    /// <summary>
    /// Starts a purchase only when the store is initialized and the product exists and is available
    /// to buy; every other case, including an exception, is only logged.
    /// </summary>
    void BuyProductID(string productId)
    {
        try
        {
            if (IsInitialized())
            {
                Product product = m_StoreController.products.WithID(productId);
                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("アプリ内課金　Purchasing product asychronously: '{0}'", product.definition.id));
                    // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("アプリ内課金　BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("アプリ内課金　BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("アプリ内課金　BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    //初期化完了したときのコールバック
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Storing both references makes IsInitialized true, which BuyProductID needs.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        purchaseValueText1.text = controller.products.all[0].metadata.localizedPriceString;
        purchaseValueText2.text = controller.products.all[1].metadata.localizedPriceString;
        purchaseValueText3.text = controller.products.all[2].metadata.localizedPriceString;
        Debug.Log("アプリ内課金　OnInitialized...");
    }

    //初期化失敗したときのコールバック
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        //購入ボタンを無効にする
        purchaseBtn.SetActive(false);
        Debug.Log("アプリ内課金　OnInitializeFailed InitializationFailureReason:" + error);
    }

    //購入が完了したときのコールバック
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("アプリ内課金　ProcessPurchase...");
        // Ordinal match against the internal names, e.g. "30000pt" leads to PurchasePoint(30000).
        if (String.Equals(args.purchasedProduct.definition.id, CONSUMABLE_ITEM_10000PT, StringComparison.Ordinal))
        {
            PurchasePoint(10000);
            Debug.Log("アプリ内課金　PurchasePoint (10000)");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, CONSUMABLE_ITEM_30000PT, StringComparison.Ordinal))
        {
            PurchasePoint(30000);
            Debug.Log("アプリ内課金　PurchasePoint (30000)");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, CONSUMABLE_ITEM_50000PT, StringComparison.Ordinal))
        {
            PurchasePoint(50000);
            Debug.Log("アプリ内課金　PurchasePoint (50000)");
        }
        else
        {
            // An unrecognized product shows the canceled message and plays the error sound instead
            // of crediting points.
            isLoading = false;
            purchaseLoadingText.text = SystemManager.Instance.StringTranslationText("購入をキャンセルしました", "Canceled.", "Canceled.", "Canceled.");
            SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Every branch returns Complete, which tells Unity IAP the transaction is finished so it
        // is not delivered to ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Credits the points, swaps the loading text for the confirmation popup, refreshes the point
    /// label and counts the purchase.
    /// </summary>
    private void PurchasePoint(int value)
    {
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_coin);
        DataManager.Instance.AddPointDirect(value);
        purchaseComfirmPopupBG.SetActive(true);
        isLoading = false;
        purchaseLoadingText.gameObject.SetActive(false);
        // The first text is the Japanese variant and the other three are English, e.g. value 10000
        // gives "You Got 10000 Coins!" followed by "Thank you." on the next line.
        purchaseCompleteText.text = SystemManager.Instance.StringTranslationText("おじコインが " + value + "枚\n追加されたぞい！\nどうもありがとうございますのじゃ！", "You Got " + value + " Coins!\nThank you.", "You Got " + value + " Coins!\nThank you.", "You Got " + value + " Coins!\nThank you.");
        // Reads nowPoint after AddPointDirect, so the label shows the new total.
        pointText.text = DataManager.Instance.nowPoint + "pt";
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first completed purchase stores 1
        // and each later one adds one more.
        int cnt = PlayerPrefs.GetInt("KEY_PURCHASE_USER") + 1;
        PlayerPrefs.SetInt("KEY_PURCHASE_USER", cnt); //アプリ内課金をしたユーザー数を記録しておく
    }

    //購入が失敗したときのコールバック
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        // Clears the pending state so the panel can be closed again, and reuses the loading text
        // to show the cancel message.
        isLoading = false;
        purchaseLoadingText.text = SystemManager.Instance.StringTranslationText("購入をキャンセルしました", "Canceled.", "Canceled.", "Canceled.");
        SoundManager.Instance.PlaySE(SoundManager.Instance.SE_duck4);
    }

}
