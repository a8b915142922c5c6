// Stand-in for the Android billing plugin (AndroidInAppPurchaseManager, BillingResult, BillingResponse,
// GooglePurchaseTemplate and the inventory). It answers on the next frame, as the store answers later,
// and it answers unpaid: connecting and listing products work, a purchase fails and the inventory holds
// no purchase. Only a test's own call (approvePurchases) makes a purchase go through.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum BillingResponse { OK = 0, UserCancelled = 1, ItemAlreadyOwned = 7, ItemNotOwned = 8 }

public class GooglePurchaseTemplate
{
    public string SKU;
    public string state;
}

public class BillingResult
{
    public int response;
    public string message;
    public GooglePurchaseTemplate purchase;
    public bool isSuccess { get { return response == (int)BillingResponse.OK; } }
}

public class AndroidInventory
{
    public List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate>();
    public List<GoogleProductTemplate> products = new List<GoogleProductTemplate>();
    public bool IsProductPurchased(string SKU) { return purchases.Exists(p => p.SKU == SKU); }
}

public class AndroidInAppPurchaseManager : MonoBehaviour
{
    public static Action<BillingResult> ActionProductPurchased, ActionProductConsumed, ActionBillingSetupFinished, ActionRetrieveProducsFinished;
    /// <summary>Set only by a test: the store then takes purchases as paid.</summary>
    public static bool approvePurchases;
    public AndroidInventory inventory = new AndroidInventory();
    List<string> productIds = new List<string>();
    List<Action> answers = new List<Action>();

    void Awake() { DontDestroyOnLoad(gameObject); }

    void Update()
    {
        foreach (Action answer in answers.ToArray())
        {
            answers.Remove(answer);
            answer();
        }
    }

    public void addProduct(string SKU) { productIds.Add(SKU); }
    public void loadStore(string base64EncodedPublicKey = null) { Answer(() => ActionBillingSetupFinished, BillingResponse.OK, "Setup successful.", null); }

    public void retrieveProducDetails()
    {
        inventory.products = productIds.ConvertAll(id => new GoogleProductTemplate { SKU = id });
        Answer(() => ActionRetrieveProducsFinished, BillingResponse.OK, "Inventory refresh done.", null);
    }

    public void purchase(string SKU)
    {
        GooglePurchaseTemplate bought = new GooglePurchaseTemplate { SKU = SKU, state = "PURCHASED" };
        if (!approvePurchases) { Answer(() => ActionProductPurchased, BillingResponse.UserCancelled, "Payment not made.", bought); return; }
        inventory.purchases.Add(bought);
        Answer(() => ActionProductPurchased, BillingResponse.OK, "Purchase successful.", bought);
    }

    public void consume(string SKU)
    {
        GooglePurchaseTemplate owned = inventory.purchases.Find(p => p.SKU == SKU);
        inventory.purchases.Remove(owned);
        Answer(() => ActionProductConsumed, owned != null ? BillingResponse.OK : BillingResponse.ItemNotOwned, owned != null ? "Consumed." : "Item not owned.", owned);
    }

    void Answer(Func<Action<BillingResult>> listeners, BillingResponse response, string message, GooglePurchaseTemplate purchase)
    {
        BillingResult result = new BillingResult { response = (int)response, message = message, purchase = purchase };
        answers.Add(() => { Action<BillingResult> listener = listeners(); if (listener != null) listener(result); });
    }
}
