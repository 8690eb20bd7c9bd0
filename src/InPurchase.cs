/*
 * Runs in-app purchases through Unity IAP. InitPurchase registers three product ids for the
 * current platform and starts initialization with the singleton as store listener, and
 * OnInitialized keeps the controller and extensions that the later calls need. OnPurchaseClicked
 * calls Remind.onQuanShow and starts a purchase; ProcessPurchase or OnPurchaseFailed then clears
 * the busy flag, and on success onBuySuccess applies the reward to UserData and the UI.
 * onRestoreBuy asks the Apple extension to restore earlier transactions and reports the result
 * through Remind.
 */
using UnityEngine;
using UnityEngine.Purchasing;
public class InPurchase : MonoBehaviour, IStoreListener
{
    static InPurchase instance = null;
    public static InPurchase Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (InPurchase)FindObjectOfType(typeof(InPurchase));
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = "InPurchase";
                    obj.hideFlags = HideFlags.HideAndDontSave;
                    instance = (InPurchase)obj.AddComponent(typeof(InPurchase));
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Only eAndroid gets the plain id; every other platform, eGooglePlay and eUnity included, gets
    /// the _ios suffix.
    /// </summary>
    public string AnIosRemoveAds
    {
        get {
            if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
            {
                return "com_remove_ads";
            }
            return "com_remove_ads_ios";
        }
    }

    public string AnIosPrompt10
    {
        get {
            if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
            {
                return "com_prompt_10";
            }
            return "com_prompt_10_ios";
        }
    }
    public string AnIosPrompt_Ads
    {
        get {
            if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
            {
                return "com_prompt_ads";
            }
            return "com_prompt_ads_ios";
        }
    }

   

    private IStoreController mStoreController;
    IExtensionProvider mExtensionProvider;
    ConfigurationBuilder builder;

    public void InitPurchase()
    {



        builder =ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        if (UserData.Instance.mEPlatform == EPlatform.eAndroid)
        {
            builder.AddProduct(AnIosRemoveAds, ProductType.Consumable);
            builder.AddProduct(AnIosPrompt10, ProductType.Consumable);
            builder.AddProduct(AnIosPrompt_Ads, ProductType.Consumable);
        }

        if (UserData.Instance.mEPlatform == EPlatform.eIos
            || UserData.Instance.mEPlatform == EPlatform.eUnity)
        {
            // For eIos and eUnity the remove-ads and prompt-plus-ads items are non-consumable and
            // the ten-prompt pack is consumable. On Android all three are consumable, and
            // eGooglePlay matches neither branch, so it registers no products.
            builder.AddProduct(AnIosRemoveAds, ProductType.NonConsumable);
            builder.AddProduct(AnIosPrompt10, ProductType.Consumable);
            builder.AddProduct(AnIosPrompt_Ads, ProductType.NonConsumable);
        }

        // The result arrives later in OnInitialized or OnInitializeFailed, and until then
        // OnPurchaseClicked refuses to buy.
        UnityPurchasing.Initialize(Instance, builder);
    }
    public void onBuySuccess(string strKey)
    {
        // An unknown id grants nothing but still reaches Remind.onQuanHide. For example, buying
        // the ten pack with mPromptNumber at 3 leaves 13 and refreshes LbPrompt.
        if (strKey == this.AnIosPrompt10)
        {
            UserData.Instance.mPromptNumber += 10;
            LbPrompt.instance.onChangeLb(UserData.Instance.mPromptNumber);
        }
        else if (strKey == AnIosRemoveAds)
        {
            UserData.Instance.SaveAds(1);
            BannerAds.Instance.onHideBanner();
        }
        else if (strKey == AnIosPrompt_Ads)
        {
            UserData.Instance.SaveAllAds(1);
            // The prompt-plus-ads pack grants one prompt per level: with mLevelCount at 40 and 5
            // prompts held, the count becomes 45.
            UserData.Instance.mPromptNumber += GameData.Instance.mLevelCount;
            LbPrompt.instance.onChangeLb(UserData.Instance.mPromptNumber);
            BannerAds.Instance.onHideBanner();
        }
        Remind.Instance.onQuanHide();

    }







    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        mStoreController = controller;
        mExtensionProvider = extensions;
        Debug.Log("支付初始化成功");
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("支付初始化失败");
    }


    private bool IsInitialized()
    {
        // Both references are set only in OnInitialized, so this stays false until initialization
        // succeeds.
        return mStoreController != null && mExtensionProvider != null;
    }

    /// <summary>
    /// Blocks a second purchase while one is pending; ProcessPurchase and OnPurchaseFailed clear
    /// it.
    /// </summary>
    bool IsPaying;

    public void OnPurchaseClicked(string productId)
    {
        if (IsPaying || !IsInitialized())
        {
            Debug.Log("正在购买或者初始化失败");
            return;
        }
        Remind.Instance.onQuanShow();
        // WithID gives null for an id that InitPurchase did not register, and that case leaves
        // IsPaying false.
        Product product = mStoreController.products.WithID(productId);
        Debug.Log(product != null && product.availableToPurchase);
        if (product != null && product.availableToPurchase)
        {
            IsPaying = true;
            mStoreController.InitiatePurchase(product);
            Debug.Log(product.metadata.localizedPrice);
            
        }
        else
        {
             IsPaying = false;
        }
    }
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.Log("购买失败");
        IsPaying = false;
        Remind.Instance.onQuanHide();
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("购买成功");

        IsPaying = false;

        this.onBuySuccess(e.purchasedProduct.definition.id);
        
        // Complete tells Unity IAP that the transaction is finished and needs no later
        // confirmation.
        return PurchaseProcessingResult.Complete;
    }
    public void onRestoreBuy()
    {
        // Needs OnInitialized to have run, because mExtensionProvider is set only there. Restored
        // items come back through ProcessPurchase like new purchases.
        mExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
    }
    void OnTransactionsRestored(bool success)
    {
        if (success)
        {
            Remind.Instance.onRemindShow("Recovery success");
        }
        else
        {
            Remind.Instance.onRemindShow("Nothing Recovery ");
        }
    }
}
