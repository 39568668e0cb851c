/*
 * Wraps Unity IAP for two non-consumables and five stone packs. Start records the instance and
 * initializes once, since the controller is static and survives later Starts. Buying a
 * non-consumable while neither is owned first runs a restore. The restore reports through
 * ProcessPurchase and OnTransactionsRestored, and RestoreResult waits five seconds before
 * reporting failure or starting the real purchase. Every outcome ends in modalMng.PurchaseEnd with
 * a product id, an empty id or "PurchaseFailed", so the static modalMng has to be set before any
 * store event arrives.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Purchasing;   // IStoreListenerを使うのに必要
using System.Collections.Generic;

public class PurchaseMng : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Lets the static restore callback start a coroutine on a live instance.
	/// </summary>
	public static PurchaseMng purchaseMng;
	public static ModalMng modalMng;
    public static IStoreController storeController;          
    public static IExtensionProvider extensionProvider;
	/// <summary>
	/// Product waiting to be bought once a restore check finds nothing.
	/// </summary>
	public static string itemID;
	
	/// <summary>
	/// purchaseFlag marks a restore started for a purchase, restoreFlag makes ProcessPurchase treat
	/// results as restored, and restoreSuccess records that NoAds or Comp came back.
	/// </summary>
	public static bool purchaseFlag;
	public static bool restoreFlag;
	
	public static bool restoreSuccess;
	
	/// <summary>
	/// Logical ids, mapped to store-specific ids in InitializePurchasing.
	/// </summary>
	public static string[] ConsumableID = new string[]{
		"Stone0",
		"Stone1",
		"Stone2",
		"Stone3",
		"Stone4"
	};
	
	public static string[] NonConsumableID = new string[]{
		"NoAds",
		"Comp"
	};
	
	/// <summary>
	/// Dialog texts by index: 0 restore succeeded, 1 restore failed, 2 payment failed.
	/// </summary>
	public static string[] alertText = new string[]{
		"購入を復元しました",
		"購入を復元できませんでした",
		"決済に失敗しました"
	};
	
	void Start ()
	{
		purchaseMng = this;
		
		itemID = string.Empty;
		purchaseFlag = false;
		restoreFlag = false;
		restoreSuccess = false;
		if (storeController == null) {
			InitializePurchasing();
		}

	}

	/// <summary>
	/// Clears all three flags on each call, so a new purchase starts without state left over from
	/// earlier attempts.
	/// </summary>
	public static void Purchase (string id)
	{
		purchaseFlag = false;
		restoreFlag = false;
		restoreSuccess = false;
		
		Debug.Log("Purchase Start id: " + id);
		// With neither NoAds nor Comp owned, Purchase("NoAds") restores first and buys only if
		// nothing is restored within the wait; if either is already owned, it buys directly.
		if(id == NonConsumableID[0] || id == NonConsumableID[1]){
			if(!DataMng.NoAdsFlag && !DataMng.CompFlag){
				// 購入情報調査のためリストア処理
				purchaseFlag = true;
				itemID = id;
				Restore();
			}else{
				storeController.InitiatePurchase(id);
			}
		}else{
			storeController.InitiatePurchase(id);
		}
    }
	
	public static void Restore ()
	{
		Debug.Log("Restore Start");
		
		restoreFlag = true;
		

		// Needs OnInitialized to have run, because extensionProvider is only set there.
		IAppleExtensions iosExtensions = extensionProvider.GetExtension<IAppleExtensions>();
		iosExtensions.RestoreTransactions(OnTransactionsRestored);
	}

#region 初期化処理
    /// <summary>
    /// 初期化
    /// ・ストアIDの登録
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		string androidKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		builder.Configure<IGooglePlayConfiguration>().SetPublicKey(androidKey);
		
		// Each logical id is registered under the same store id for both stores.
		builder.AddProduct(NonConsumableID[0], ProductType.NonConsumable, new IDs(){
			{"stairwayheaven_noads", "AppleAppStore"},
			{"stairwayheaven_noads", "GooglePlay"}
		});
        builder.AddProduct(NonConsumableID[1], ProductType.NonConsumable, new IDs(){
			{"stairwayheaven_complete", "AppleAppStore"},
			{"stairwayheaven_complete", "GooglePlay"}
		});
		
		builder.AddProduct(ConsumableID[0], ProductType.Consumable, new IDs(){
			{"stone0100", "AppleAppStore"},
			{"stone0100", "GooglePlay"}
		});
        
		builder.AddProduct(ConsumableID[1], ProductType.Consumable, new IDs(){
			{"stone0300", "AppleAppStore"},
			{"stone0300", "GooglePlay"}
		});
        
		builder.AddProduct(ConsumableID[2], ProductType.Consumable, new IDs(){
			{"stone0500", "AppleAppStore"},
			{"stone0500", "GooglePlay"}
		});
        
		builder.AddProduct(ConsumableID[3], ProductType.Consumable, new IDs(){
			{"stone0700", "AppleAppStore"},
			{"stone0700", "GooglePlay"}
		});
        
		builder.AddProduct(ConsumableID[4], ProductType.Consumable, new IDs(){
			{"stone1000", "AppleAppStore"},
			{"stone1000", "GooglePlay"}
		});
        
        // Initialization finishes asynchronously in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return storeController != null && extensionProvider != null;
    }
#endregion
#region IStoreListnerのメソッド
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized");
		
        storeController = controller;
        extensionProvider = extensions;
		
        // Entitlements are granted again from existing receipts at every initialization.
        foreach(Product p in controller.products.all){
            if (p.hasReceipt) {
                Debug.Log("Product has receipt id: " + p.definition.id);
				
				if(p.definition.id == "NoAds"){
					// The flag is kept as the string "true" in PlayerPrefs and parsed back.
					PlayerPrefs.SetString("setNoAdsFlag", "true");
					DataMng.NoAdsFlag = bool.Parse(PlayerPrefs.GetString("setNoAdsFlag"));
					
					// admob
					CmnMng.AdMobHide("BN");
					// adg
					ADGUnitySDK_BN.hideADG();
				}else if(p.definition.id == "Comp"){
					PlayerPrefs.SetString("setCompFlag", "true");
					DataMng.CompFlag = bool.Parse(PlayerPrefs.GetString("setCompFlag"));
					PlayerPrefs.SetString("setNoAdsFlag", "true");
					DataMng.NoAdsFlag = bool.Parse(PlayerPrefs.GetString("setNoAdsFlag"));
					// Comp also sets the stone count to 99999 and redraws it in five digits.
					PlayerPrefs.SetInt("recStoneCnt", 99999);
					Functions.DispNumber(PlayerPrefs.GetInt("recStoneCnt"), 5, DataMng.stoneDigs, null, UiMng.cmnNums);
					
					// admob
					CmnMng.AdMobHide("BN");
					// adg
					ADGUnitySDK_BN.hideADG();
				}
            }
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed Reason:" + error);
    }
	
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
       	Debug.Log("ProcessPurchase: " + args.purchasedProduct.definition.id);
		
		// Only NoAds and Comp count as restored; any other product passes an empty id to
		// PurchaseEnd.
		if(restoreFlag){
	        string logStr = string.Empty;
	        if(string.Equals(args.purchasedProduct.definition.id, NonConsumableID[0], StringComparison.Ordinal)){
	            Debug.Log("ProcessPurchase " + NonConsumableID[0] + " Success!! restoreFlag: " + restoreFlag);
				restoreSuccess = true;
				logStr = NonConsumableID[0];
	        }else if(string.Equals(args.purchasedProduct.definition.id, NonConsumableID[1], StringComparison.Ordinal)){
	            Debug.Log("ProcessPurchase " + NonConsumableID[1] + " Success!! restoreFlag: " + restoreFlag);
				restoreSuccess = true;
				logStr = NonConsumableID[1];
	        }
			
			// On iOS, PurchaseEnd waits until the dialog is tapped.
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				DialogManager.Instance.ShowSubmitDialog(alertText[0], (click) => {
					modalMng.PurchaseEnd(logStr);
				});
			}else{
				modalMng.PurchaseEnd(logStr);
			}
		}else{
			if(string.Equals(args.purchasedProduct.definition.id, NonConsumableID[0], StringComparison.Ordinal)){
				modalMng.PurchaseEnd(NonConsumableID[0]);
			}else if(string.Equals(args.purchasedProduct.definition.id, NonConsumableID[1], StringComparison.Ordinal)){
				modalMng.PurchaseEnd(NonConsumableID[1]);
			}else{
				modalMng.PurchaseEnd(args.purchasedProduct.definition.id.ToString());
			}
		}
        
        // Complete is returned for every product, so the store finishes each transaction at once
        // and consumables are consumed.
        return PurchaseProcessingResult.Complete;
    }
	
    /// <summary>
    /// Called when a purchase fails.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId,failureReason));
		
		DialogManager.Instance.ShowSubmitDialog(alertText[2], (click) => {
			modalMng.PurchaseEnd("PurchaseFailed");
		});
    }
#endregion

   /// <summary>
    /// 購入情報の復元
    /// </summary>
	public static void OnTransactionsRestored (bool result)
	{
        Debug.Log("OnTransactionsRestored: " + result);
		
		// A true result only means the restore request finished; restored items arrive through
		// ProcessPurchase, hence the delayed check.
		if(result){
			purchaseMng.StartCoroutine(RestoreResult());
		}else{
			restoreFlag = false;
			DialogManager.Instance.ShowSubmitDialog(alertText[1], (click) => {
				modalMng.PurchaseEnd("PurchaseFailed");
			});
		}
	}
	
	public static IEnumerator RestoreResult ()
	{
		// After the wait, nothing restored and no pending purchase means failure. Nothing restored
		// with a pending purchase clears restoreFlag so ProcessPurchase treats the result as a new
		// purchase, then buys itemID. A successful restore was already ended in ProcessPurchase.
		float wait = 5f;
		Debug.Log("RestoreResult Wait Time is " + wait + "sec");
		
		yield return new WaitForSeconds(wait);
		
		if(!restoreSuccess && !purchaseFlag){
			if(Application.platform == RuntimePlatform.IPhonePlayer){
				DialogManager.Instance.ShowSubmitDialog(alertText[1], (click) => {
					modalMng.PurchaseEnd("PurchaseFailed");
				});
			}else{
				modalMng.PurchaseEnd("PurchaseFailed");
			}
		}else if(!restoreSuccess && purchaseFlag){
			restoreFlag = false;
			storeController.InitiatePurchase(itemID);
		}
	}
}
