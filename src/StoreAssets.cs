using Soomla.Store;
using UnityEngine;

public class StoreAssets : IStoreAssets {
	/// <summary>
	/// see parent.
	/// </summary>
	public int GetVersion() {
		// Raise this when the goods below change so the store reloads its stored item data.
		return 1;
	}
	
	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
		
	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualGood[] GetGoods() {
		// The remove-ads lifetime good is the only item on sale.
		return new VirtualGood[] {NO_ADS_LTVG};
	}
	
	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}
	
	/// <summary>
	/// see parent.
	/// </summary>
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
	
	/** Static Final Members **/
	public const string REMOVE_ADS_LIFETIME_PRODUCT_ID    = "remove_ads";
	
	public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
		"Remove Ads", 														// name
		"Remove ads and support the developer!", 							// description
		REMOVE_ADS_LIFETIME_PRODUCT_ID,										// item id
		new PurchaseWithMarket(REMOVE_ADS_LIFETIME_PRODUCT_ID, 0.99));			// the way this virtual good is purchased

}
