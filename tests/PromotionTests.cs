/*
 * Tests the promotion flow by starting the game against a service answer and checking the printed
 * request, the promotion rows, cached image files, which popups are active and which store links
 * open. The answer is the default one or is built from Row strings, and Image turns a file name
 * into a file URI in the PromoService folder beside the test binaries.
 */
using System;
using System.IO;
using PRIDALIN.Promotion;
using UnityEngine;
using Xunit;

/// <summary>The promotion: loading screen, start/home/exit popups, more-games popup, exit flow, list alert, interstitial.</summary>
public class PromotionTests
{
	static string Image(string file) { return new Uri(Path.Combine(AppContext.BaseDirectory, "PromoService", file)).AbsoluteUri; }

	/// <summary>One service row; the image stands for the popup image and the logo.</summary>
	static string Row(string display, string ads, string name, string image = "")
	{
		// StoreURL is "store/" plus the name, and fields such as RefreshSecond are absent, so
		// tests splice extra fields in with Replace.
		return "{\"DisplayType\":\"" + display + "\",\"AdsType\":\"" + ads + "\",\"Url\":\"\",\"ButtonColor\":\"#FF8000\",\"ButtonTextColor\":\"#000\","
			+ "\"ButtonText\":\"Get\",\"HeaderColor\":\"#000\",\"HeaderTextColor\":\"#000\",\"HeaderText\":\"\",\"BackgroundColor\":\"#000\","
			+ "\"BackgroundTextColor\":\"#000\",\"BackgroundMessage\":\"\",\"GameName\":\"" + name + "\",\"StoreURL\":\"store/" + name + "\","
			+ "\"ImageURL\":\"" + image + "\",\"ImageLogoURL\":\"" + image + "\",\"BannerImageURL\":\"\",\"IsBanner\":\"false\",\"IsHTMLView\":\"false\"}";
	}

	[Fact]
	public void LoadingScreenRequestsRowsCachesImagesAndLoadsTheGame()
	{
		if (World.Fresh(this)) return;
		World.Start();
		World.Run("wait 0.1");
		// The request names the package, and the default answer yields thirteen rows and makes the
		// loading screen's More button active.
		Assert.True(World.Printed("<GetAllPackageDetailByPackageIDAndInsertToken><PackageID>com.eltetix.dragonfighterclash</PackageID>"));
		Assert.Equal(13, PRIDALINPromotion.Instance.ListOfPromotionElements.Count);
		Assert.True(World.Active("WebserviceDemo/MoreBtn"));
		// Icons are saved to their cache file before the level loads.
		Assert.True(File.Exists(PRIDALINPromotionElement.GetFileName(Image("icon7.png"))));
		World.Run("wait 1");
		Assert.True(World.Printed("[level] 1"));
		Renderer more = Host.Find("HomeScreen(Clone)/MoreBtn").GetComponent<Renderer>();
		Texture first = more.sharedMaterial.mainTexture;
		// Five seconds later the More button shows a different texture.
		World.Run("wait 5");
		Assert.NotSame(first, more.sharedMaterial.mainTexture);
	}

	[Fact]
	public void MalformedResponseIsIgnoredAndTheGameStillLoads()
	{
		if (World.Fresh(this)) return;
		// An answer that is not JSON gives no rows and no start alert, yet level 1 still loads.
		World.Start(answer: "<html>error</html>");
		World.Run("wait 1.5");
		Assert.True(World.Printed("[level] 1"));
		Assert.Empty(PRIDALINPromotion.Instance.ListOfPromotionElements);
		Assert.False(World.Active("PRIDALINStartAlert"));
	}

	[Fact]
	public void CachedImageIsUsedInsteadOfADownload()
	{
		if (World.Fresh(this)) return;
		// RefreshSecond is spliced in before Url, and the image is saved to the cache before any
		// frame runs, so no GET is printed and the 5-pixel-wide saved texture is used.
		World.Start(answer: "[" + Row("4", "3", "Cached", Image("icon1.png")).Replace("\"Url\"", "\"RefreshSecond\":\"30\",\"Url\"") + "]");
		Texture2D cached = new Texture2D(5, 4);
		PRIDALINPromotionElement.SaveImage(Image("icon1.png"), cached);
		World.Run("wait 0.1");
		Assert.False(World.Printed("GET " + Image("icon1.png")));
		Assert.Equal(5, WebData.instance.moreButtonData.moreElements[0].texture.width);
		Assert.Equal(30, PRIDALINPromotion.Instance.ListOfPromotionElements[0].RefreshSecond);
	}

	[Fact]
	public void FailedDownloadLeavesNoImage()
	{
		if (World.Fresh(this)) return;
		// Both the row's image and the More row's Url point to a file that does not exist; this
		// must print no ERROR, leave the texture null and write no cache file.
		World.Start(answer: "[" + Row("4", "3", "Lost", Image("missing.png")) + "," + Row("0", "0", "More").Replace("\"Url\":\"\"", "\"Url\":\"" + Image("missing.png") + "\"") + "]");
		World.Run("wait 0.1");
		Assert.False(World.Printed("ERROR"));
		Assert.Null(WebData.instance.moreButtonData.moreElements[0].texture);
		Assert.False(File.Exists(PRIDALINPromotionElement.GetFileName(Image("missing.png"))));
	}

	[Fact]
	public void EachSlotShowsThePopupOfItsAdType()
	{
		if (World.Fresh(this)) return;
		// Rows with DisplayType 1, 2 and 3 fill the start, home and exit slots with AdsType 3, 1
		// and 2, and the start slot then shows the more-games popup.
		World.Start(answer: "[" + Row("1", "3", "Starter", Image("icon1.png")) + "," + Row("2", "1", "Homer") + "," + Row("3", "2", "Exiter", Image("popup1.png")) + "]");
		World.Run("wait 3.5");
		Assert.Equal(3, WebData.instance.gameStartAdType);
		Assert.True(World.Active("PRIDALINMorePopUp"));
		World.Run("tap MorePop_Action_UpperBanner");
		Assert.False(World.Printed("ERROR"));
		World.Run("tap MorePop_CloseButton", "wait 1");
		PRIDALINPromotion.Instance.AtHomeScreen();
		Assert.Equal("Homer", PRIDALINStartAlert.Instance.Title.text);
		// In #FF8000, red FF, green 80 and blue 00 come to 1, 128/255 and 0.
		Assert.Equal(new Color(1, 128 / 255f, 0), PRIDALINStartAlert.Instance.ButtonRenderer.sharedMaterial.color);
		World.Run("wait 1.6", "tap PRIDALINStartAlert_No_Btn", "wait 1.1");
		// The exit slot's ad type 2 is held as image popup data and shows the image popup at exit.
		Assert.IsType<ImagePopUpData>(WebData.instance.OtherAds["EXIT"]);
		PRIDALINPromotion.Instance.AtGameExit();
		Assert.True(World.Active("PRIDALINImagePopUp"));
	}

	[Fact]
	public void StartAlertYesOpensItsStoreAndImagePopupShowsTheNextImageEachTime()
	{
		if (World.Fresh(this)) return;
		World.Start();
		World.Run("wait 3");
		Assert.Equal("Ninja Run", PRIDALINStartAlert.Instance.Title.text);
		Assert.Equal("Run across the rooftops.\n Free for a limited time.\n", PRIDALINStartAlert.Instance.Message.text);
		// Yes opens the advertised game's store link and closes the alert.
		World.Run("tap PRIDALINStartAlert_Yes_Btn", "wait 1.1");
		Assert.True(World.Printed("[url] market://details?id=com.eltetix.ninjarun"));
		Assert.False(World.Active("PRIDALINStartAlert"));
		// Each AtHomeScreen call shows the image popup; tapping its image opens a store link, and
		// the next call shows another image.
		World.Run("call PRIDALINPromotion AtHomeScreen", "wait 1.1", "tap PRIDALINImagePopup_ImageBG", "wait 1.1", "call PRIDALINPromotion AtHomeScreen", "wait 1.1");
		Assert.True(World.Printed("[url] market://details?id=com.eltetix.spaceshooter1"));
		Assert.Equal(32, Host.Find("PRIDALINImagePopup_ImageBG").GetComponent<Renderer>().sharedMaterial.mainTexture.width);
		World.Run("tap PRIDALINImagePopup_CloseButton", "wait 1.1");
		Assert.False(World.Active("PRIDALINImagePopUp"));
		World.Run("call PRIDALINPromotion AtGameExit");
		Assert.Equal("City Builder", Host.Find("PRIDALINDoublePopup/GameName_2").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void MorePopupLaysOutGamesRotatesBannersScrollsAndOpensStores()
	{
		if (World.Fresh(this)) return;
		World.Start(720, 1280);
		World.Run("wait 3", "tap PRIDALINStartAlert_No_Btn", "wait 1.5");
		Assert.True(PRIDALINPromotion.Instance.IsPromotionalInputDisabled);
		PRIDALINPromotion.Instance.ShowMorePopup();
		World.Run("wait 2.1");
		Assert.NotNull(Host.Find("HorizontalElements_3"));
		// The third row of games exists but its second slot is inactive, and a long title is
		// wrapped onto lines and cut short with "...".
		Assert.False(World.Active("HorizontalElements_3/Content_2"));
		Assert.Equal("Zombie\nStreet\nSurviv...", Host.Find("MorePop_Action_IconElements$market://details?id=com.eltetix.zombiestreetsurvivaladventure/GameTitle").GetComponent<TextMesh>().text);
		Material banner = Host.Find("MorePop_Action_UpperBanner").GetComponent<Renderer>().sharedMaterial;
		Texture shown = banner.GetTexture("_Target");
		// Four seconds later the upper banner's _Target texture has changed.
		World.Run("wait 4");
		Assert.NotSame(shown, banner.GetTexture("_Target"));
		World.Run("tap MorePop_Action_IconElements$market://details?id=com.eltetix.pool", "tap MorePop_Action_UpperBanner");
		Assert.True(World.Printed("[url] market://details?id=com.eltetix.pool"));
		Assert.True(World.Printed("[url] market://details?id=com.eltetix.skypilotextreme"));
		float top = Host.Find("ContentParent").transform.localPosition.y;
		// A touch drag lifts the content by more than 0.3, and within a second it returns to where
		// it was.
		World.Run("touch 1 20 0.3");
		Assert.True(Host.Find("ContentParent").transform.localPosition.y > top + 0.3f);
		World.Run("wait 1");
		Assert.Equal(top, Host.Find("ContentParent").transform.localPosition.y, 2);
		// Closing a popup opened directly does not lead on to the exit popup.
		World.Run("tap MorePop_CloseButton", "wait 1");
		Assert.False(World.Active("PRIDALINMorePopUp"));
		Assert.False(World.Active("PRIDALINExitPopup"));
		// With five games removed, reopening leaves the first slot of the first row hidden.
		WebData.instance.moreButtonData.moreElements.RemoveRange(2, 5);
		PRIDALINPromotion.Instance.ShowMorePopup();
		Assert.False(Host.Find("HorizontalElements_1").transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void BackAtHomeOpensMoreGamesThenTheExitPopupWhoseYesQuits()
	{
		if (World.Fresh(this)) return;
		World.Home();
		// Back at home opens more games first, and closing them brings up the exit popup.
		World.Run("key Escape", "wait 2.1");
		Assert.True(World.Active("PRIDALINMorePopUp"));
		World.Run("tap MorePop_CloseButton", "wait 1.5");
		Assert.True(World.Active("PRIDALINExitPopup"));
		World.Run("tap PRIDALINExit_No_Btn", "wait 1.1");
		Assert.False(World.Active("PRIDALINExitPopup"));
		World.Run("key Escape", "wait 2.1", "tap MorePop_CloseButton", "wait 1.5", "tap PRIDALINExit_Yes_Btn", "wait 0.4");
		// Quitting happens between 0.4 and 0.6 seconds after Yes.
		Assert.False(World.Printed("[quit]"));
		World.Run("wait 0.2");
		Assert.True(World.Printed("[quit]"));
	}

	[Fact]
	public void BackIsTakenOnceInTwoSeconds()
	{
		if (World.Fresh(this)) return;
		World.Home();
		PRIDALINListAlert.Instance.Show();
		// The first back press closes the alert; one a second later is ignored, and one two
		// seconds after the first is taken again.
		World.Run("key Escape");
		Assert.False(World.Active("PRIDALINListAlert"));
		PRIDALINListAlert.Instance.Show();
		World.Run("wait 1", "key Escape");
		Assert.True(World.Active("PRIDALINListAlert"));
		World.Run("wait 1", "key Escape");
		Assert.False(World.Active("PRIDALINListAlert"));
	}

	[Fact]
	public void ListAlertAndInterstitialClose()
	{
		if (World.Fresh(this)) return;
		World.Home();
		Assert.Equal(2, PRIDALINListAlert.Instance.ListAlertElements.Count);
		PRIDALINListAlert.Instance.Show();
		Assert.True(World.Active("PRIDALINListAlert"));
		World.Run("tap PRIDALINListAlert_CloseButton");
		Assert.False(World.Active("PRIDALINListAlert"));
		// Promotional input is expected to stay disabled after the list alert closes, and again
		// after the interstitial closes.
		Assert.True(PRIDALINPromotion.Instance.IsPromotionalInputDisabled);
		PRIDALINInterstitialAd.Instance.Show((DoublePopupData)WebData.instance.OtherAds["EXIT"]);
		Assert.Equal("Bike Stunts", Host.Find("PRIDALINInterstitialAd/GameName_1").GetComponent<TextMesh>().text);
		World.Run("key Escape");
		Assert.False(World.Active("PRIDALINInterstitialAd"));
		Assert.True(PRIDALINPromotion.Instance.IsPromotionalInputDisabled);
	}
}
