// Stand-in for the Unibill billing add-on (Unibiller): no store here, and it answers unpaid.
// A purchase fails on the next frame, a restore succeeds with nothing found, and every purchase
// count is 0.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PurchasableItem
{
    public string Id, name;
}

public class PurchaseEvent
{
    public PurchasableItem PurchasedItem;
    public string Receipt;
}

public static class Unibiller
{
    public static event Action<bool> onTransactionsRestored;
    public static event Action<PurchasableItem> onPurchaseFailed, onPurchaseCancelled, onPurchaseDeferred;
    public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
    static readonly Dictionary<string, int> purchases = new Dictionary<string, int>();

    public static int GetPurchaseCount(string id) => purchases.TryGetValue(id, out int n) ? n : 0;
    public static int GetPurchaseCount(PurchasableItem item) => GetPurchaseCount(item.Id);

    public static void initiatePurchase(string id, string developerPayload = "")
    {
        var item = new PurchasableItem { Id = id, name = id };
        NextFrame(() => onPurchaseFailed?.Invoke(item));
    }
    public static void restoreTransactions() => NextFrame(() => onTransactionsRestored?.Invoke(true));

    static void NextFrame(Action a)
    {
        Action once = null;
        once = () => { Engine.OnFrame -= once; a(); };
        Engine.OnFrame += once;
    }
}
