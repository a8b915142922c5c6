/*
 * Wraps the Android in-app purchase plugin: Init reads a base64-encoded JSON product list from the
 * AndroidData resource, registers each product ID, hooks the purchase, consume and billing-setup
 * events, and loads the store. Once billing connects, product details are fetched and
 * checkInAppSafely is called. Purchases then flow through _OnPurchasedSuccessfully, which notifies
 * listeners, records the SKU in PlayerPrefsX and consumes consumable products. RestorePurchases
 * replays owned purchases through the same listeners and the HUD, and IsBought answers later from
 * the stored flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
namespace PRIDALIN
{
    /// <summary>
    /// Shape of the decoded JSON: the product list and an index that LoadData copies into the
    /// manager.
    /// </summary>
    [System.Serializable]
    public class PRIDALINInAppData
    {
        public List<PRIDALINInAppProduct> _PRIDALINProducts;
        public int AdInAppIndex;

    }
    public class PRIDALINInAppManager : MonoBehaviour
    {

        //	Event fired after some product has been purchased
        public delegate void OnPurchasedSuccessfully(string ID);
        //	Event fired after some product has been failed to purchased
        public delegate void OnPurchasedFailed(string error);
        public delegate void OnProductConsumed(string ID);
        public delegate void CheckInAppSafely();
        //Constants ============================================================================================================
        public const string ANDROID_TEST_PURCHASED = "android.test.purchased";

        public const string ANDROID_TEST_CANCELED = "android.test.canceled";

        public const string ANDROID_TEST_REFUNDED = "android.test.refunded";

        public const string ANDROID_TEST_ITEM_UNAVALIABLE = "android.test.item_unavailable";
        //======================================================================================================================
        //==============================
        //Data
        //==============================
        public List<PRIDALINInAppProduct> _PRIDALINProducts;
        private int AdInAppIndex;
        public readonly string PATH = "AndroidData";
        /// <summary>
        /// Static, so it outlives any one component: a second manager calling Init sees true and
        /// returns early.
        /// </summary>
        public static bool initialized = false;
        private static PRIDALINInAppManager _Instance;
        /// <summary>
        /// These are public delegate fields, not events, so assigning with = replaces every earlier
        /// subscriber; null means nobody is notified.
        /// </summary>
        public OnPurchasedSuccessfully onProductPurchasedSuccessfully = null;
        public OnPurchasedFailed onPurchaseFailed = null;
        public OnProductConsumed onProductConsumed = null;
        public CheckInAppSafely checkInAppSafely;
        public static bool productReceived = false;
        //==============================
        //Data End
        //==============================
        public static PRIDALINInAppManager Instance
        {
            get
            {
                // Created on first access on a new persistent GameObject; a manager already placed
                // in a scene is not looked up here.
                if (_Instance == null)
                {
                    GameObject instanceOwner = new GameObject("PRIDALINInAppManager");
                    _Instance = instanceOwner.AddComponent<PRIDALINInAppManager>();
                    DontDestroyOnLoad(instanceOwner);
                }
                return _Instance;
            }
        }

        public void Init(string base64EncodedPublic = null)
        {
            // initialized is set before the load below, so any later call returns here even if
            // that first load threw.
            if (initialized)
            {
                // Only a component other than the one held by Instance is destroyed; the Instance
                // one just logs and returns.
                if (_Instance != this)
                {//from another scene
                    Debug.Log("Another InAppManager found !");
                    Destroy(gameObject);
                }
                Debug.Log("Already initialized !");
                return;
            }
            initialized = true;
            // Expects the AndroidData text asset to exist; its text is base64-decoded before being
            // parsed as JSON.
            TextAsset jsonData = Resources.Load<TextAsset>(PATH);
            string jsonDataText = jsonData.text.DecodeBase64String();
            Debug.Log(jsonDataText);
            LoadData(jsonDataText, ref _PRIDALINProducts);
            for (int i = 0; i < _PRIDALINProducts.Count; i++)
            {
                // Every product is registered and every event hook attached before loadStore runs
                // below, so the handlers are in place when the billing-setup result arrives.
                SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct(_PRIDALINProducts[i].ID);
            }
            AndroidInAppPurchaseManager.ActionProductPurchased += _OnPurchasedSuccessfully;
            AndroidInAppPurchaseManager.ActionProductConsumed += _OnProductConsumed;
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

            if (base64EncodedPublic != null)
            {
                SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore(base64EncodedPublic);
            }
            else
            {
                SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
            }
        }
        /// <summary>
        /// Replaces the caller's list with the deserialized one through ref and also stores
        /// AdInAppIndex on this manager.
        /// </summary>
        void LoadData(string data, ref List<PRIDALINInAppProduct> list)
        {
            PRIDALINInAppData PRIDALINProducts = JsonConvert.DeserializeObject<PRIDALINInAppData>(data);
            list = PRIDALINProducts._PRIDALINProducts;
            AdInAppIndex = PRIDALINProducts.AdInAppIndex;
        }
        void OnBillingConnected(BillingResult result)
        {
            // Unsubscribes first so this handler runs for a single billing-setup result; products
            // are fetched only on success.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
            if (result.isSuccess)
            {
                getProducts();
                Debug.Log("Billing Connected");
            }
            else
            {
                Debug.Log("Billing Connected Failed");
            }
            Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);

        }
        void getProducts()
        {
            // OnRetriveProductsFinised removes itself, so each request gets one handling; if
            // RestorePurchases is waiting at the same time, both handlers receive the same result.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
        }

        void ConsumeInApp(string ID)
        {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(ID);
        }


        void _OnProductConsumed(BillingResult obj)
        {
            // Listeners hear only successful consumes, with the purchase SKU; failures are only
            // logged.
            if (obj.isSuccess)
            {
                if (onProductConsumed != null)
                {
                    Debug.Log("Consumed Successfully : ");
                    onProductConsumed(obj.purchase.SKU);
                }
            }
            else
            {
                Debug.Log("Consume Failed..." + obj.message);
            }
        }

        void OnRetriveProductsFinised(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
            if (result.isSuccess)
            {
                // Purchases are only written to the log; checkInAppSafely runs after a successful
                // retrieval and never on failure.
                List<GooglePurchaseTemplate> purchases = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases;
                List<GoogleProductTemplate> products = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products;
                string purchasesString = string.Empty;
                for (int i = 0; i < purchases.Count; i++)
                {
                    purchasesString += purchases[i].SKU + ":" + purchases[i].state + "\n";
                }
                Debug.Log("Inventory:" + purchasesString);
                purchasesString = string.Empty;
   
                if (checkInAppSafely != null)
                {
                    checkInAppSafely();
                }
            }
            Debug.Log("Connection Responce: " + result.response.ToString() + " " + result.message);
        }
        public void _OnPurchasedSuccessfully(BillingResult result)
        {
            Debug.Log("Result code:" + result.response + "\n" + result.message + "\n is success:" + result.isSuccess);
            // Listeners are notified before the SKU is saved, so a listener calling IsBought for
            // this SKU still sees the earlier stored value.
            if (result.isSuccess)
            {
                if (onProductPurchasedSuccessfully != null)
                {
                    onProductPurchasedSuccessfully(result.purchase.SKU);
                }
                SaveInAppToPlayerPref(result.purchase.SKU, true);
                Debug.Log("Transaction Successfull for: " + result.purchase.SKU);
                // Every list entry with this ID that is consumable triggers a consume, so a
                // duplicated ID would request it twice; consume results come back through
                // _OnProductConsumed.
                for (int i = 0; i < _PRIDALINProducts.Count; i++)
                {
                    print("Checking:" + result.purchase.SKU + ":" + _PRIDALINProducts[i].ID);
                    if (_PRIDALINProducts[i].ID.Equals(result.purchase.SKU) && _PRIDALINProducts[i].isConsumable)
                    {
                        ConsumeInApp(result.purchase.SKU);
                    }
                }
            }
            else if (result.response == (int)BillingResponse.ItemAlreadyOwned)
            {
                if (onProductPurchasedSuccessfully != null)
                {
                    onProductPurchasedSuccessfully(result.purchase.SKU);
                }
                AISHUD.Instance.HideProcessingWithSuccess(PRIDALINLocalizationExtended.TranslateIfAvailable("Purchased"));
                Debug.Log("Already purchased" + result.message);
                SaveInAppToPlayerPref(result.purchase.SKU, true);
            }
            else
            {
                // Any other result shows the failure HUD; listeners and saved state are left
                // unchanged.
                AISHUD.Instance.HideProcessingWithError(PRIDALINLocalizationExtended.TranslateIfAvailable("Failed"));
                Debug.Log("Transaction Failed..." + result.message);
            }
        }
        /// <summary>
        /// Stores 999 for purchased and 0 otherwise; IsBought treats only 999 as bought.
        /// </summary>
        void SaveInAppToPlayerPref(string ID, bool isPurchased)
        {
            PlayerPrefsX.SetInt(ID, isPurchased ? 999 : 0);
        }
        public void RestorePurchases()
        {
            // The HUD is shown after the request starts; receivedForRestore hides it with a
            // restored, nothing-to-restore or failed message.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += receivedForRestore;
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
            AISHUD.Instance.ShowProcessingHud(PRIDALINLocalizationExtended.TranslateIfAvailable("Processing.."));
        }
        void receivedForRestore(BillingResult br)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= receivedForRestore;
            if (br.isSuccess)
            {
                List<GooglePurchaseTemplate> purchases = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases;
                // A null or empty inventory counts as success with a nothing-to-restore message.
                if (purchases == null || purchases.Count == 0)
                {
                    AISHUD.Instance.HideProcessingWithSuccess(PRIDALINLocalizationExtended.TranslateIfAvailable("Nothing to restore"));
                    return;
                }
                for (int i = 0; i < purchases.Count; i++)
                {
                    // Each owned SKU fires the purchase listeners and is saved, but consumables
                    // are not consumed here.
                    if (SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(purchases[i].SKU))
                    {
                        if (onProductPurchasedSuccessfully != null)
                        {
                            onProductPurchasedSuccessfully(purchases[i].SKU);
                        }
                        SaveInAppToPlayerPref(purchases[i].SKU, true);
                    }
                }
                AISHUD.Instance.HideProcessingWithSuccess(PRIDALINLocalizationExtended.TranslateIfAvailable("Restored"));
            }
            else
            {
                AISHUD.Instance.HideProcessingWithError(PRIDALINLocalizationExtended.TranslateIfAvailable("Failed"));
            }
        }
        //Check if a product is bought
        public bool IsBought(string ID)
        {
            // Example: a saved 999 gives true; a saved 0, or a key GetInt does not report, gives
            // false.
            int _IsBought;
            if (PlayerPrefsX.GetInt(ID, out _IsBought))
                return _IsBought == 999 ? true : false;
            return false;
        }
        /// <summary>
        /// Only the ID is forwarded; the outcome arrives later through _OnPurchasedSuccessfully.
        /// </summary>
        public void PurchaseProduct(string ID, int quantity = 1)
        {
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(ID);
        }
        /// <summary>
        /// Returns the flag of the first product with this ID, or false for an unknown ID; needs
        /// Init to have loaded the list.
        /// </summary>
        public bool isConsumable(string ID)
        {
            for (int i = 0; i < _PRIDALINProducts.Count; i++)
            {
                if (_PRIDALINProducts[i].ID == ID)
                    return _PRIDALINProducts[i].isConsumable;
            }
            return false;
        }

    }



}
