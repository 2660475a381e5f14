// Stand-in for the Soomla store SDK (Soomla.Store): catalogue, inventory and restore, with
// balances kept in PlayerPrefs. Goods priced in a virtual currency are bought from its balance;
// goods sold for money are never paid nor given here (only a test's MarkPaid gives one).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
    }

    /// <summary>Only the id is kept: nothing reads the name or the description.</summary>
    public abstract class VirtualItem
    {
        public string ItemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }
    }

    public abstract class VirtualGood : VirtualItem
    {
        public PurchaseType PurchaseType;

        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
        }
    }

    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType) { }
    }

    public abstract class PurchaseType { }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public string TargetItemId;
        public int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }
    }

    /// <summary>Never paid here, so neither the product id nor the price is kept.</summary>
    public class PurchaseWithMarket : PurchaseType
    {
        public PurchaseWithMarket(string productId, double price) { }
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string id) : base("no item " + id) { }
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string id) : base("not enough " + id) { }
    }

    public static class SoomlaStore
    {
        public static bool Initialized;
        internal static Dictionary<string, VirtualGood> goods = new Dictionary<string, VirtualGood>();

        public static void Initialize(IStoreAssets assets)
        {
            foreach (VirtualGood good in assets.GetGoods())
                goods[good.ItemId] = good;
            Initialized = true;
            Console.WriteLine("[Store] initialized with " + goods.Count + " goods");
        }

        /// <summary>Nothing was ever paid, so nothing is restored; the restore still succeeds.</summary>
        public static void RestoreTransactions()
        {
            StoreEvents.RaiseRestore();
        }
    }

    public static class StoreEvents
    {
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;
        /// <summary>An item's balance changed: its id and the new balance.</summary>
        public static event Action<string, int> OnBalanceChanged;

        internal static void RaiseBalanceChanged(string id, int balance)
        {
            if (OnBalanceChanged != null) OnBalanceChanged(id, balance);
        }

        internal static void RaiseRestore()
        {
            if (OnRestoreTransactionsStarted != null) OnRestoreTransactionsStarted();
            Console.WriteLine("[Store] restore transactions: nothing paid to restore");
            if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(true);
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string id)
        {
            return PlayerPrefs.GetInt("store_balance_" + id, 0);
        }

        /// <summary>A good sold for money is not given: it stays unpaid.</summary>
        public static void GiveItem(string id, int amount)
        {
            if (IsSoldForMoney(id))
            {
                Console.WriteLine("[Store] " + id + ": purchase not paid");
                return;
            }
            SetBalance(id, GetItemBalance(id) + amount);
        }

        static bool IsSoldForMoney(string id)
        {
            VirtualGood good;
            return SoomlaStore.goods.TryGetValue(id, out good) && good.PurchaseType is PurchaseWithMarket;
        }

        static void SetBalance(string id, int balance)
        {
            PlayerPrefs.SetInt("store_balance_" + id, balance);
            StoreEvents.RaiseBalanceChanged(id, GetItemBalance(id));
        }

        public static void TakeItem(string id, int amount)
        {
            GiveItem(id, -amount);
        }

        public static void BuyItem(string id)
        {
            VirtualGood good;
            if (!SoomlaStore.goods.TryGetValue(id, out good))
                throw new VirtualItemNotFoundException(id);
            PurchaseWithVirtualItem price = good.PurchaseType as PurchaseWithVirtualItem;
            if (price == null)
            {
                Console.WriteLine("[Store] " + id + ": purchase not paid");
                return;
            }
            if (GetItemBalance(price.TargetItemId) < price.Amount)
                throw new InsufficientFundsException(price.TargetItemId);
            TakeItem(price.TargetItemId, price.Amount);
            GiveItem(id, 1);
            Console.WriteLine("[Store] bought " + id + " for " + price.Amount + " " + price.TargetItemId);
        }

        /// <summary>Test-only: gives a good sold for money as if it had been paid.</summary>
        public static void MarkPaid(string id)
        {
            SetBalance(id, GetItemBalance(id) + 1);
            Console.WriteLine("[Store] " + id + ": marked paid");
        }
    }
}
