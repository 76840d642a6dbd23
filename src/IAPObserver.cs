/*
 * Bridges purchase events to the store. Purchase and RestorePurchases events start store calls,
 * and every result goes through OnResult, which grants the matching config item to the user.
 */
using renrivel;
using UnityEngine;

public class IAPObserver : MonoBehaviourSingleton<IAPObserver>
{
    public const string kProductIDNonConsumable = "noads";

    void Awake()
    {
        ScriptableSingleton<GameEngine>.GetSingleton().Subscribe(CmdEvent.Purchase, OnPurchase);
        ScriptableSingleton<GameEngine>.GetSingleton().Subscribe(CmdEvent.RestorePurchases, OnRestore);
    }

    void OnDestroy()
    {
        ScriptableSingleton<GameEngine>.GetSingleton().Unsubscribe(CmdEvent.Purchase, OnPurchase);
        ScriptableSingleton<GameEngine>.GetSingleton().Unsubscribe(CmdEvent.RestorePurchases, OnRestore);
    }

    private static GameConfigIap FindIap(string sku)
    {
        return MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.iaps.Find(i => i.sku == sku);
    }

    bool OnPurchase(IEvent evt)
    {
        string sku = (evt.Args as CmdEvent.PurchaseArgs).ProductName;
        // Products missing from the config's iap list never reach the store, and the handler
        // returns false.
        if (FindIap(sku) == null)
        {
            Debug.LogError("IAPObserver: unknown product " + sku);
            return false;
        }
        AppStore.Store.Purchase(sku, OnResult);
        return true;
    }

    bool OnRestore(IEvent evt)
    {
        AppStore.Store.Restore(owned =>
        {
            foreach (string sku in owned)
            {
                // Each owned sku is treated as a successful purchase.
                OnResult(sku, true);
            }
        });
        return true;
    }

    private void OnResult(string sku, bool paid)
    {
        GameConfigIap iap = FindIap(sku);
        if (!paid || iap == null)
        {
            Debug.Log("IAPObserver: " + sku + " not purchased");
            return;
        }
        // The no-ads product also sets the noads preference to 1.
        if (sku == kProductIDNonConsumable)
        {
            PlayerPrefs.SetInt(kProductIDNonConsumable, 1);
        }
        // Consumables are granted on every success; non-consumables only while not yet bought, so
        // restoring an owned item grants nothing again.
        if (iap.consumable || !MonoBehaviourSingleton<GameUser>.GetSingleton().HasBought(sku))
        {
            MonoBehaviourSingleton<GameUser>.GetSingleton().PurchaseItem(iap);
        }
    }
}
