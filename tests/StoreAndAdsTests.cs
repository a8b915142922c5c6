/*
 * Tests for the remove-ads purchase, the in-app manager, encrypted player prefs, the ad plugin
 * calls and a hidden password screen. Most tests reach the home screen through World.Home and then
 * call its button actions by name. Purchases succeed only after approvePurchases is set; without
 * it they fail. Outcomes are read from the HUD message, from IsBought and IsAdRemoved, from the
 * store inventory and from lines in Engine.Log.
 */
using PRIDALIN;
using PRIDALIN.Ads;
using UnityEngine;
using Xunit;

/// <summary>Remove-ads purchase, the in-app manager, encrypted prefs, ads and the back door.</summary>
public class StoreAndAdsTests
{
	/// <summary>
	/// RemoveAds is treated as a non-consumable product and Coins as a consumable one.
	/// </summary>
	const string RemoveAds = "<PRODUCT_ID>", Coins = "com.eltetix.dragonfighterclash.coins";

	/// <summary>
	/// Reads the message that the cloned processing HUD is currently showing.
	/// </summary>
	static string Hud() { return Host.Find("PRIDALIN_HUD(Clone)/Message").GetComponent<TextMesh>().text; }

	[Fact]
	public void UnpaidRemoveAdsFailsAndThereIsNothingToRestore()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// No purchase approval is set in this fresh load, so the remove-ads purchase fails.
		World.Run("call HomeScreen(Clone) Action_ShopButton", "call HomeScreen(Clone) Action_RemoveAds", "wait 0.1");
		Assert.Equal("Failed", Hud());
		Assert.False(InputX.enabled);
		Assert.False(PRIDALINInAppManager.Instance.IsBought(RemoveAds));
		// Input stays off until the two-second HUD hide has run.
		World.Run("wait 2");
		Assert.True(InputX.enabled);
		Assert.False(Host.Find("PRIDALIN_HUD(Clone)").activeSelf);
		World.Run("call HomeScreen(Clone) Action_RestoreButton", "wait 0.1");
		Assert.Equal("Nothing to restore", Hud());
	}

	[Fact]
	public void PaidRemoveAdsReachesTheHomeScreen()
	{
		if (World.Fresh(this)) return;
		World.Home();
		AndroidInAppPurchaseManager.approvePurchases = true;
		World.Run("call HomeScreen(Clone) Action_ShopButton", "call HomeScreen(Clone) Action_RemoveAds", "wait 0.1");
		Assert.True(PRIDALINAdmanager.Instance.IsAdRemoved);
		Assert.True(PRIDALINInAppManager.Instance.IsBought(RemoveAds));
		// After the purchase, the remove-ads button stops taking clicks and shows the purchased
		// label in place of the price.
		Assert.False(Host.Find("RemoveAdsButton").GetComponent<Collider>().enabled);
		Assert.True(Host.Find("PurchasedText").activeSelf);
		Assert.False(Host.Find("PriceText").activeSelf);
		int before = Engine.Log.Count;
		PRIDALINAdmanager.Instance.ShowAds(true);
		PRIDALINAdmanager.Instance.StartInterstitial();
		// World.Since returns only the lines logged after the count taken before these calls, so
		// earlier banner lines do not count.
		Assert.DoesNotContain("ShowBanner", World.Since(before));
		Assert.DoesNotContain("ShowInterstitial", World.Since(before));
	}

	[Fact]
	public void PurchaseSuccessIsHandedOnlyWhileTheHomeScreenIsShown()
	{
		if (World.Fresh(this)) return;
		World.Home();
		AndroidInAppPurchaseManager.approvePurchases = true;
		// Leaving the home screen first shows that the purchase is still recorded, but ads are
		// removed only when the home screen is the one shown.
		World.Run("call HomeScreen(Clone) Action_PlayButton", "wait 1");
		PRIDALINInAppManager.Instance.PurchaseProduct(RemoveAds);
		World.Run("wait 0.1");
		Assert.True(PRIDALINInAppManager.Instance.IsBought(RemoveAds));
		Assert.False(PRIDALINAdmanager.Instance.IsAdRemoved);
	}

	[Fact]
	public void ConsumablesAreConsumedAndOwnedPurchasesRestored()
	{
		if (World.Fresh(this)) return;
		World.Home();
		Assert.True(World.Printed("Billing Connected"));
		Assert.True(PRIDALINInAppManager.Instance.isConsumable(Coins));
		Assert.False(PRIDALINInAppManager.Instance.isConsumable(RemoveAds));
		string consumed = null;
		PRIDALINInAppManager.Instance.onProductConsumed = id => consumed = id;
		AndroidInAppPurchaseManager.approvePurchases = true;
		PRIDALINInAppManager.Instance.PurchaseProduct(Coins);
		PRIDALINInAppManager.Instance.PurchaseProduct(RemoveAds);
		World.Run("wait 0.1");
		// The consumable's id is passed to onProductConsumed, and the product then drops out of
		// the inventory.
		Assert.Equal(Coins, consumed);
		AndroidInAppPurchaseManager manager = SA_Singleton<AndroidInAppPurchaseManager>.instance;
		Assert.False(manager.inventory.IsProductPurchased(Coins));
		Assert.True(manager.inventory.IsProductPurchased(RemoveAds));
		// The wait lets the purchase HUD hide before restore runs.
		World.Run("wait 2", "call HomeScreen(Clone) Action_RestoreButton", "wait 0.1");
		Assert.Equal("Restored", Hud());
	}

	[Fact]
	public void AlreadyOwnedAnswerCountsAsBought()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// An item-already-owned response is handled as a successful purchase.
		AndroidInAppPurchaseManager.ActionProductPurchased(new BillingResult { response = (int)BillingResponse.ItemAlreadyOwned, purchase = new GooglePurchaseTemplate { SKU = RemoveAds } });
		Assert.Equal("Purchased", Hud());
		Assert.True(PRIDALINInAppManager.Instance.IsBought(RemoveAds));
		Assert.True(PRIDALINAdmanager.Instance.IsAdRemoved);
	}

	[Fact]
	public void EncryptedPrefsKeepValuesAndRefuseTamperedOnes()
	{
		if (World.Fresh(this)) return;
		World.Start();
		PlayerPrefsX.SetInt("coins", 250);
		PlayerPrefsX.SetFloat("speed", 1.5f);
		PlayerPrefsX.SetString("name", "Kai");
		Assert.True(PlayerPrefsX.GetInt("coins", out int coins) && coins == 250);
		Assert.True(PlayerPrefsX.GetFloat("speed", out float speed) && speed == 1.5f);
		Assert.True(PlayerPrefsX.GetString("name", out string name) && name == "Kai");
		// The stored raw string is not the plain value.
		Assert.NotEqual("250", PlayerPrefs.GetString("coins"));
		PlayerPrefs.SetString("name", PlayerPrefs.GetString("coins"));
		// The ciphertext stored for "coins", copied under "name", is refused, so a stored value is
		// checked against its own key.
		Assert.False(PlayerPrefsX.GetString("name", out name));
		PlayerPrefs.SetString("coins", "garbage");
		Assert.False(PlayerPrefsX.GetInt("coins", out coins));
		// A value that cannot be read leaves the out parameter at -1.
		Assert.Equal(-1, coins);
	}

	[Fact]
	public void BannerAndInterstitialGoThroughTheAdPlugin()
	{
		if (World.Fresh(this)) return;
		World.Start();
		AdmobTestDemoWhateveryouwantosay demo = new GameObject("Demo").AddComponent<AdmobTestDemoWhateveryouwantosay>();
		// The demo component adds one handler to the interstitial-closed event.
		Assert.Single(PRIDALINAdmanager.Instance.onInterstitialAdClosed.GetInvocationList());
		int shown = 0, closed = 0;
		PRIDALINAdmanager.Instance.onInterstitialAdWillShow += () => shown++;
		PRIDALINAdmanager.Instance.onInterstitialAdClosed += () => closed++;
		PRIDALINAdmanager.Instance.StartInterstitial();
		Assert.Equal(1, shown);
		// Both events fire once, synchronously, inside StartInterstitial.
		Assert.Equal(1, closed);
		demo.enabled = false;
		// The test's own handler is still attached, so disabling the demo must have removed the
		// demo's handler.
		Assert.Single(PRIDALINAdmanager.Instance.onInterstitialAdClosed.GetInvocationList());
		PRIDALINAdmanager.Instance.ShowAds(false);
		PRIDALINAdmanager.Instance.ShowBannerAd();
		PRIDALINAdmanager.Instance.StartInterstitial();
		// While ads are switched off, neither the banner nor the interstitial is shown.
		Assert.Equal(1, shown);
		PRIDALINAdmanager.Instance.ShowAds(true);
		Assert.True(World.Printed("[android] PRIDALINAdMobManagement.HideBanner()"));
		Assert.Equal("[android] PRIDALINAdMobManagement.ShowBanner()", Engine.Log[Engine.Log.Count - 1]);
		// The result lists the banner id, then the interstitial id, on two lines.
		Assert.Equal("Banner: ca-app-pub-3940256099942544/6300978111\nInterstitial: ca-app-pub-3940256099942544/1033173712", PRIDALINAdmanager.Instance.AdmobIDsToString());
	}

	[Fact]
	public void BackDoorOpensOnAThreeFingerSwipeAndAWrongPasswordKeepsTheIdsHidden()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// With the gesture's last argument at 0.5 the password field is not drawn; at 1 it is.
		World.Run("touch 3 -10 0.5", "gui");
		Assert.False(World.Printed("PasswordField"));
		World.Run("touch 3 -10 1", "gui");
		Assert.True(World.Printed("[gui] PasswordField 11111111111"));
		World.Run("type 1234", "wait 0.1", "gui");
		Assert.Contains("[gui] PasswordField 1111", Engine.Log);
		// After this password is entered, the text area is never drawn, so the ids stay hidden.
		Assert.False(World.Printed("TextArea"));
	}
}
