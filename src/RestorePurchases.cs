/*
 * Shows a restore-purchases button only while store transactions still need restoring. Awake
 * subscribes to three store events and then hides the object. The store-initialized event shows it
 * if no restore has happened, a successful restore hides it, and buying the no-ads item marks the
 * player ad-free and hides it.
 */
using UnityEngine;
using Soomla.Store;

public class RestorePurchases : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnItemPurchased += onItemPurchased;
        // Hidden until the store-initialized event decides; the subscriptions above stay active
        // while it is hidden.
        gameObject.SetActive(false);
	}


    void OnDestroy()
    {
        StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;
        StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
        StoreEvents.OnItemPurchased -= onItemPurchased;
    }

	public void TryRestorePurchases()
	{
		// Does nothing if the store is not yet initialized.
		if (SoomlaStore.Initialized)
		{
			SoomlaStore.RestoreTransactions();
		}
	}

	void onSoomlaStoreInitialized()
	{
		if (SoomlaStore.Initialized)
		{
			bool alreadyRestored = SoomlaStore.TransactionsAlreadyRestored();
			gameObject.SetActive(!alreadyRestored);
		}
	}

    void onItemPurchased(PurchasableVirtualItem item, string payload)
    {
        if (payload.Equals("**authorized_by_Beltatra_purchase**") && item.ItemId.Equals(StoreAssets.NO_ADS_LTVG.ItemId))
        {
            Singleton<PlayerData>.Instance.AdFreePurchased();
            gameObject.SetActive(false);
        }
    }

    void onRestoreTransactionsFinished(bool success)
    {
        // A failed restore keeps the button visible so it can be tried again.
        gameObject.SetActive(!success);
    }
}
