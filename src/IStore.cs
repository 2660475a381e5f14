/*
 * Static wrappers over the Soomla StoreInventory for ownership checks, purchases, grants and
 * restores. Before the store is initialized, ownership reads false and balances read 0.
 */
using UnityEngine;
using Soomla.Store;

public class IStore : MonoBehaviour {

	public static bool IsPurchased(string id) {
		if (!SoomlaStore.Initialized)
			return false;
		// Ownership means a balance of exactly 1.
		if (StoreInventory.GetItemBalance(id) == 1)
			return true;
		else
			return false;
	}

	public static void Buy(string id) {
		// A failed purchase call hides the progress bar and shows a localized error popup instead
		// of throwing.
		try {
			StoreInventory.BuyItem (id);
		} catch (System.Exception) {
			Notification.Notify.HideProgressBar ();
            Notification.Notify.OpenPopUp(Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.oops)), Localize.Instance.GetTextValue(Localize.GetMemberName(() => Messages.there_was_a_problem_during_purchase)), Notification.TYPE.ERROR);
		}
	}

	public static void BuyWithVC(string id, int totalCurrency) {
		// Grants one unit first, then deducts totalCurrency from the "vc" item.
		StoreInventory.GiveItem (id, 1);
		Take ("vc", totalCurrency);
	}

	public static void Give(string id, int amount) {
		StoreInventory.GiveItem (id, amount);
	}

	public static void Take(string id, int amount) {
		StoreInventory.TakeItem (id,amount);
	}

	public static int GetBalance(string id) {
		if (!SoomlaStore.Initialized)
			return 0;
		else
			return StoreInventory.GetItemBalance (id);
	}

	public static void Restore()
	{
		// Restore events are set up before the restore starts, so its results are caught.
		IStoreEvents.Instance.InitializeRestoreTransactionEvents ();
		SoomlaStore.RestoreTransactions();
	}
}
