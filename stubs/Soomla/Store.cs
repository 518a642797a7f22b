// Stand-in for the Soomla Store billing service: it answers unpaid unless a test's own call sets AnswerPaid.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public class PurchaseWithMarket
	{
		/// <summary>
		/// This stub drops the product id and price.
		/// </summary>
		public PurchaseWithMarket(string productId, double price)
		{
		}
	}

	public class PurchasableVirtualItem
	{
		public readonly string ItemId;

		protected PurchasableVirtualItem(string itemId)
		{
			ItemId = itemId;
		}

		/// <summary>
		/// Unpaid, the market answers nothing; paid, the purchase event comes with the payload.
		/// </summary>
		public void Buy(string payload)
		{
			Debug.Log("Store: buy " + ItemId + (SoomlaStore.AnswerPaid ? ", paid" : ", unpaid"));
			// No market is asked: AnswerPaid alone decides, and an unpaid answer raises no event
			// at all, where the real store waits on the device's billing service.
			if (SoomlaStore.AnswerPaid)
				StoreEvents.OnItemPurchased?.Invoke(this, payload);
		}
	}

	public class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string itemId) : base(itemId) { }
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(itemId) { }
	}

	public static class StoreEvents
	{
		public static Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static Action OnSoomlaStoreInitialized;
		public static Action<bool> OnRestoreTransactionsFinished;
	}

	public static class StoreInfo
	{
		public static PurchasableVirtualItem GetItemByItemId(string itemId)
		{
			return SoomlaStore.assets.GetGoods().First(g => g.ItemId == itemId);
		}
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;
		static bool restored;

		/// <summary>
		/// False, the store's answer to every purchase: only a test's own call sets it.
		/// </summary>
		public static bool AnswerPaid;

		public static bool Initialized { get; private set; }

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			Initialized = true;
			Debug.Log("Store: initialized");
			StoreEvents.OnSoomlaStoreInitialized?.Invoke();
		}

		public static bool TransactionsAlreadyRestored() { return restored; }

		public static void RestoreTransactions()
		{
			restored = true;
			Debug.Log("Store: transactions restored");
			StoreEvents.OnRestoreTransactionsFinished?.Invoke(true);
		}

		internal static void Restart()
		{
			assets = null;
			Initialized = restored = AnswerPaid = false;
		}
	}
}
