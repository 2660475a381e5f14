using UnityEngine;
using Soomla.Store;

/// <summary>
/// Persistent store helper. It starts the store with the game's catalogue when it first wakes
/// (nothing else does, and IStore answers 0 and "not purchased" until then), keeps the balance
/// labels in step and shows a restore of purchases: the progress bar while it runs, then a
/// success or error popup.
/// </summary>
public class IStoreEvents : MonoBehaviour, IStoreAssets
{
    public static IStoreEvents Instance;

    /// <summary>
    /// Price of each look in rubies ("vc"), as PurchaseManager.Select expects.
    /// </summary>
    public const int LOOK_PRICE = 100;

    /// <summary>
    /// Price of ".removead", the one good sold for money.
    /// </summary>
    private const double REMOVE_AD_PRICE = 1.99;

    void Awake()
    {
        // Built again with scene 0 on each reload; the copy destroys itself.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            if (!SoomlaStore.Initialized)
            {
                SoomlaStore.Initialize(this);
            }
            StoreEvents.OnBalanceChanged += OnBalanceChanged;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each look of PurchaseManager.itemPrefabs, by its name, and ".removead". PurchaseManager
    /// wakes before this object.
    /// </summary>
    public VirtualGood[] GetGoods()
    {
        GameObject[] looks = PurchaseManager.Instance.itemPrefabs;
        VirtualGood[] goods = new VirtualGood[looks.Length + 1];
        for (int i = 0; i < looks.Length; i++)
        {
            goods[i] = new LifetimeVG(looks[i].name, "", looks[i].name, new PurchaseWithVirtualItem("vc", LOOK_PRICE));
        }
        goods[looks.Length] = new LifetimeVG("Remove Ads", "", ".removead", new PurchaseWithMarket(".removead", REMOVE_AD_PRICE));
        return goods;
    }

    public void InitializeRestoreTransactionEvents()
    {
        // Removing first keeps one subscription however often a restore is asked for.
        StoreEvents.OnRestoreTransactionsStarted -= OnRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
        StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
    }

    /// <summary>
    /// Keeps the balance labels of the menu and the shop in step with every change.
    /// </summary>
    void OnBalanceChanged(string itemId, int balance)
    {
        PurchaseManager.Instance.UpdateBalance();
    }

    void OnRestoreTransactionsStarted()
    {
        Notification.Notify.ShowProgressBar(isShown => { });
    }

    void OnRestoreTransactionsFinished(bool success)
    {
        Notification.Notify.HideProgressBar();
        if (success)
        {
            Notification.Notify.OpenPopUp(Messages.success, Messages.purchases_restored, Notification.TYPE.SUCCESS);
            AdExpert.CheckToRemoveAd();
        }
        else
        {
            Notification.Notify.OpenPopUp(Messages.oops, Messages.there_was_a_problem_connection_to_the_network, Notification.TYPE.ERROR);
        }
    }
}
