/*
 * Tests translation under the saved language, the Language value kept in PlayerPrefs, wrapping
 * labels to a width, and the language menu, by checking TextMesh text and whether InputX is on.
 */
using PRIDALIN;
using UnityEngine;
using Xunit;

/// <summary>Localization tables and labels (job 16) and the language menu (job 17).</summary>
public class LocalizationTests
{
	[Fact]
	public void SavedLanguageTranslatesTablesAndLabelsKeepingTheirTags()
	{
		if (World.Fresh(this)) return;
		World.Start();
		// The saved language is written before the game steps any frames, so the game starts in
		// German.
		PlayerPrefs.SetInt("Language", (int)PRIDALINLocalizationController.Language.German);
		World.Run("wait 3", "tap PRIDALINStartAlert_No_Btn", "wait 1.5");
		Assert.Equal(PRIDALINLocalizationController.Language.German, PRIDALINLocalizationController.GetSelectedLanguage);
		Assert.Equal("Laden", "Loading".TranslateIfAvailable());
		// Text with no entry comes back unchanged, and the bold tags around a label survive
		// translation.
		Assert.Equal("No such text", "No such text".TranslateIfAvailable());
		Assert.Equal("<b>Spielen</b>", Host.Find("PlayLabel").GetComponent<TextMesh>().text);
		PRIDALINLocalizationController.SetSelectedLanguage(PRIDALINLocalizationController.Language.English);
		Assert.Equal(0, PlayerPrefs.GetInt("Language", -1));
		Assert.Equal("Loading", "Loading".TranslateIfAvailable());
		Assert.Equal("<b>Play</b>", Host.Find("PlayLabel").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void LabelsWrapAtTheirMaxWidth()
	{
		if (World.Fresh(this)) return;
		World.Start();
		GameObject go = new GameObject("Label");
		// The object stays inactive until the label's settings are set, so they apply when it is
		// switched on. At 0.1 units a character, "Nothing to " is 1.1 units and fits within 1.2,
		// while adding "restore" would not.
		go.SetActive(false);
		go.AddComponent<Renderer>();
		go.AddComponent<TextMesh>().text = "Nothing to restore";
		PRIDALINLocalization label = go.AddComponent<PRIDALINLocalization>();
		label.doArrangeTextByCanvasLength = true;
		label.TextMaxLength = 1.2f;
		go.SetActive(true);
		Assert.Equal("Nothing to \nrestore", go.GetComponent<TextMesh>().text);
		Assert.Equal("aa bb\ncc", "aa bb cc".ArrangeByMaxWidth(5));
		// A word longer than the width is left out, and only the line break remains.
		Assert.Equal("aa\n", "aa toolongword".ArrangeByMaxWidth(5));
	}

	[Fact]
	public void LanguageMenuSavesThePickMovesTheFrameAndCloses()
	{
		if (World.Fresh(this)) return;
		World.Home();
		Assert.False(Host.Find("Language_L_Arabic$2").activeSelf);
		World.Run("call PRIDALINPromotion ShowLanguageSelection", "wait 1.2");
		Assert.True(World.Active("PRIDALINMultiLanguageMenu"));
		// The open menu switches InputX off, and closing the menu turns it back on.
		Assert.False(InputX.enabled);
		World.Run("tap Language_L_Spanish$1");
		Assert.Equal(PRIDALINLocalizationController.Language.Spanish, PRIDALINLocalizationController.GetSelectedLanguage);
		Assert.Equal("<b>Jugar</b>", Host.Find("PlayLabel").GetComponent<TextMesh>().text);
		Assert.Equal(Host.Find("Language_L_Spanish$1").transform.position, Host.Find("_Frame").transform.position);
		World.Run("tap Language_CloseBtn", "wait 1.3");
		Assert.False(World.Active("PRIDALINMultiLanguageMenu"));
		Assert.True(InputX.enabled);
	}
}
