/*
 * Drives the remove-ads button. It initializes the store if needed and buys the no-ads item with a
 * fixed payload. When the matching purchase event arrives, it marks the player ad-free and hides
 * the ad panel, banner and button. The button hides itself at start if the player is already
 * ad-free.
 */
using UnityEngine;
using Soomla.Store;

public class RemoveAds : MonoBehaviour
{
    public GameObject AdPanel;

	// Use this for initialization
	void Start () {
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new StoreAssets());
        }
        
        // Subscribed here and removed in OnDestroy, so each instance adds exactly one handler.
        StoreEvents.OnItemPurchased += onItemPurchased;

        GetComponent<UnityEngine.UI.Button>().interactable = true;

        bool value = Singleton<PlayerData>.Instance.IsAdFree();
        // Deactivating the object does not remove the subscription; that happens only in
        // OnDestroy.
        gameObject.SetActive(!value);
	}

    void OnDestroy()
    {
        StoreEvents.OnItemPurchased -= onItemPurchased;
    }
	
	public void PurchaseAdFree() {
        PurchasableVirtualItem noAds = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(StoreAssets.NO_ADS_LTVG.ItemId);

        noAds.Buy("**authorized_by_Beltatra_purchase**");
    }

    void onSoomlaStoreInitialized()
    {
    }

    void onItemPurchased(PurchasableVirtualItem item, string payload)
    {
        // Acts only on events that carry this handler's payload string and the no-ads item id, so
        // other purchases are ignored.
        if (payload.Equals("**authorized_by_Beltatra_purchase**") && item.ItemId.Equals(StoreAssets.NO_ADS_LTVG.ItemId))
        {
            Singleton<PlayerData>.Instance.AdFreePurchased();
            AdPanel.SetActive(false);
            AdPanel.GetComponent<BannerManager>().HideBanner(); // Hide also forever the bottom banner or that thing keeps flickering and it is annoying
            gameObject.SetActive(false);

            GoogleAnalytics.Client.SendEventHit("IAP", "Purchase", "RemoveAds", 1);
        }
    }
}
