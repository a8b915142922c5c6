/*
 * Builds the object trees of the two scenes that Host registers: Loading, for scene 0, and Game,
 * for scene 1. Loading registers the HUD assets, builds each popup under its own root at x 100 to
 * 800, and then builds the promotion object, which copies ServiceUrl, so ServiceUrl must be set
 * before Loading runs. Game fills GUIScript, assigns UFE.config with fonts, one language, bar
 * options, two characters and three screen prefabs, builds the credits screen and only then starts
 * UFE's intro. The helpers at the end place every object by local position under its parent; Quad
 * gives each its own material named after it, and Button adds a collider so it can be hit.
 */
using PRIDALIN;
using PRIDALIN.Promotion;
using UnityEngine;

/// <summary>
/// The two scenes Unity would load, built as plain objects with blank art: only the objects the
/// scripts look up or bind, named as the scripts spell them. Each popup stands at its own x, so that
/// its camera's rays meet only its own colliders.
/// </summary>
public static class Scenes
{
	/// <summary>Where PRIDALINPromotion asks for the promotion rows.</summary>
	public static string ServiceUrl;

	/// <summary>Scene 0: the loading scene with the promotion framework.</summary>
	public static void Loading()
	{
		// The HUD goes first, so its materials and prefab are registered as assets before any
		// other object in this scene is created.
		RegisterHud();
		BuildStartAlert();
		BuildImagePopup();
		BuildMorePopup();
		BuildExitPopup();
		BuildListAlert();
		// One builder serves both, because T is constrained to PRIDALINDoublePopup; the
		// interstitial gets the same children, with its root at x 700 instead of 600.
		BuildDoublePopup<PRIDALINDoublePopup>("PRIDALINDoublePopup", "DoublePopupCamera", 600);
		BuildDoublePopup<PRIDALINInterstitialAd>("PRIDALINInterstitialAd", "PRIDALINInterstitial_Camera", 700);
		BuildLanguageMenu();

		GameObject screen = Obj("LoadingScreen");
		GameObject go = Obj("PRIDALINPromotion");
		PRIDALINPromotion promotion = go.AddComponent<PRIDALINPromotion>();
		// The loader bar is a quad 8 wide and 0.3 tall at y -3 under LoadingScreen; the promotion
		// object gets only its transform.
		promotion.loaderScaler = Quad("LoaderBar", screen.transform, 0, -3, 0, 8, 0.3f).transform;
		promotion.loadingText = Text("LoadingText", screen.transform, "", 0, -2);
		// The value is copied when the scene is built, so a later change to ServiceUrl does not
		// reach this object.
		promotion.webServiceURL = ServiceUrl;
		go.AddComponent<PRIDALINExitPopupInteraction>();

		GameObject demo = Obj("WebserviceDemo");
		WebserviceDemo webserviceDemo = demo.AddComponent<WebserviceDemo>();
		webserviceDemo.moreBtnRenderr = Quad("MoreBtn", demo.transform, 5, 3, 0, 1, 1);
		webserviceDemo.MoreBtn = webserviceDemo.moreBtnRenderr.gameObject;
	}

	/// <summary>Scene 1: the game's UI, UFE's config and its screens; UFE starts on the intro screen.</summary>
	public static void Game()
	{
		GameObject ui = Obj("GameUI");
		GUIScript gui = ui.AddComponent<GUIScript>();
		gui.customSkin = new GUISkin();
		gui.selectSound = Clip("select");
		gui.youwonSound = Clip("youwon");
		gui.youlooseSound = Clip("youloose");
		gui.MyAudioss = ui.AddComponent<AudioSource>();
		gui.PausePanel = Obj("PausePanel", ui.transform);
		gui.SoundButtonGO = Quad("SoundButton", gui.PausePanel.transform, -1, 0).gameObject;
		gui.MusicButtonGO = Quad("MusicButton", gui.PausePanel.transform, 1, 0).gameObject;
		gui.SoundButtonImg = new[] { Blank("SoundOn"), Blank("SoundOff") };
		gui.MusicButtonImg = new[] { Blank("MusicOn"), Blank("MusicOff") };
		// PausePanel is deactivated after its buttons are built; Host.Find still reaches them
		// through its inactive fallback.
		gui.PausePanel.SetActive(false);
		gui.LevelCompletePanel = Obj("LevelCompletePanel", ui.transform);
		// This object has a name only, with no components.
		Obj("CF-UFE-4Buttons(Clone)");
		Obj("PRIDALINBackDoor").AddComponent<PRIDALINBackDoor>();

		FontOptions[] fonts = new FontOptions[4];
		for (int i = 0; i < fonts.Length; i++)
		{
			GameObject font = Obj("Font" + (i + 1) + "_Prefab");
			font.AddComponent<GUIText>();
			// The font ids are cast from the index, 0 to 3, and each prefab object carries a
			// GUIText.
			fonts[i] = new FontOptions { fontId = (FontId)i, fontPrefab = Engine.MakePrefab(font) };
		}
		LanguageOptions english = new LanguageOptions { languageName = "English", fight = "Fight!" };
		// The whole config is assigned before UFE.StartIntro below, which comes last in this
		// method.
		UFE.config = new GlobalInfo
		{
			fontOptions = fonts,
			languages = new[] { english },
			selectedLanguage = english,
			guiOptions = new GUIOptions
			{
				characterNameFont = FontId.Font1,
				alertFont = FontId.Font3,
				menuFontBig = FontId.Font4,
				roundWonMarker = Blank("RoundWon", 100, 100),
				lifeBarOptions1 = Bar("LifeBar", 20),
				lifeBarOptions2 = Bar("LifeBar", 20),
				gaugeBarOptions1 = Bar("GaugeBar", 10),
				gaugeBarOptions2 = Bar("GaugeBar", 10),
				hasGauge = true
			},
			roundOptions = new RoundOptions { hasTimer = true, timer = 99 },
			player1Character = new CharacterInfo { characterName = "Kai", lifePoints = 1000, currentLifePoints = 1000, maxGaugePoints = 100 },
			player2Character = new CharacterInfo { characterName = "Ren", lifePoints = 1000, currentLifePoints = 1000, maxGaugePoints = 100 },
			introScreen = HomeScreen(),
			characterSelectScreen = Engine.MakePrefab(Obj("CharacterSelectScreen")),
			stageSelectScreen = StageSelectScreen()
		};

		GameObject credits = Obj("CreditsScreen");
		// The inset is fixed at 1280 by 720, the default screen size in Host.Start, and does not
		// follow another size passed there.
		credits.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 1280, 720);
		CreditsScript creditsScript = credits.AddComponent<CreditsScript>();
		creditsScript.backButtonStyle = new GUIStyle();
		creditsScript.backButtonStyle.normal.background = Blank("CreditsBack", 200, 80);
		credits.SetActive(false);

		// This runs last, once UFE.config and the credits screen exist.
		UFE.StartIntro(0);
	}

	static GameObject HomeScreen()
	{
		GameObject home = Obj("HomeScreen");
		IntroScript intro = home.AddComponent<IntroScript>();
		intro.selectSound = Clip("select");
		intro.OptionPanelGO = Obj("OptionPanel", home.transform);
		// The four option buttons sit at x -3, -1, 1 and 3 inside OptionPanel.
		intro.SoundButtonGO = Quad("SoundButton", intro.OptionPanelGO.transform, -3, 0).gameObject;
		intro.MusicButtonGO = Quad("MusicButton", intro.OptionPanelGO.transform, -1, 0).gameObject;
		intro.AiEngineButtonGO = Quad("AiEngineButton", intro.OptionPanelGO.transform, 1, 0).gameObject;
		intro.DifficultyButtonGO = Quad("DifficultyButton", intro.OptionPanelGO.transform, 3, 0).gameObject;
		intro.SoundButtonImg = new[] { Blank("SoundOn"), Blank("SoundOff") };
		intro.MusicButtonImg = new[] { Blank("MusicOn"), Blank("MusicOff") };
		intro.AiEngineButtonImg = new[] { Blank("RandomAI"), Blank("FuzzyAI") };
		// Difficulty gets three images; the other option buttons get two each.
		intro.DifficultyButtonImg = new[] { Blank("Easy"), Blank("Normal"), Blank("Hard") };
		intro.HintPanelGO = Obj("HintPanel", home.transform);
		intro.ShopPanelGO = Obj("ShopPanel", home.transform);
		Renderer removeAds = Quad("RemoveAdsButton", intro.ShopPanelGO.transform, 0, 0);
		// Quad adds only a renderer, so a collider is added here to make the button hittable, as
		// Button does.
		removeAds.gameObject.AddComponent<Collider>();
		intro.RemoveAdsButtonGO = removeAds.gameObject;
		intro.RemoveAdsTextGO = Text("RemoveAdsText", removeAds.transform, "Remove Ads").gameObject;
		intro.PriceTextGO = Text("PriceText", intro.ShopPanelGO.transform, "$0.99", 0, -1).gameObject;
		// The price and purchased texts share one position; only PurchasedText starts inactive.
		intro.PurchasedTextGO = Text("PurchasedText", intro.ShopPanelGO.transform, "Purchased", 0, -1).gameObject;
		intro.PurchasedTextGO.SetActive(false);
		intro.moreBtnRenderr = Quad("MoreBtn", home.transform, 5, 3);
		intro.MoreBtn = intro.moreBtnRenderr.gameObject;
		TextMesh label = Text("PlayLabel", home.transform, "<b>Play</b>", 0, -3);
		label.gameObject.AddComponent<PRIDALINLocalization>();
		// The panels are deactivated only after their children and references are assigned.
		intro.OptionPanelGO.SetActive(false);
		intro.HintPanelGO.SetActive(false);
		intro.ShopPanelGO.SetActive(false);
		return Engine.MakePrefab(home);
	}

	static GameObject StageSelectScreen()
	{
		GameObject stage = Obj("StageSelectScreen");
		GameObject fireObject = Obj("FireScreen", stage.transform);
		FireScreenScript fire = fireObject.AddComponent<FireScreenScript>();
		// The selection script sits on the stage root, while the FireScreen child's script holds a
		// reference to it.
		fire.ScriptOfStageSelection = stage.AddComponent<StageSelectionScript>();
		fire.AC = new PRIDALINAnimationCurve();
		fire.Part = new GameObject[4];
		fire.Part_Border = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			fire.Part[i] = Quad("Part_" + (i + 1), fireObject.transform, 0, 0).gameObject;
			// Each of the four parts sits at the origin of FireScreen and has an empty border
			// child.
			fire.Part_Border[i] = Obj("Part_Border_" + (i + 1), fire.Part[i].transform);
		}
		fire.PartMaterial = new[] { Mat("FireVibrate") };
		fire.ParticleObject = new ParticleSystem[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject particles = Obj("Particles_" + (i + 1), fireObject.transform);
			fire.ParticleObject[i] = particles.AddComponent<ParticleSystem>();
			particles.SetActive(false);
		}
		fire.ParrySound = Clip("parry");
		fire.MyAudioSource = fireObject.AddComponent<AudioSource>();
		fireObject.SetActive(false);
		return Engine.MakePrefab(stage);
	}

	static void RegisterHud()
	{
		// One processing material is both registered as an asset and set on ProcessingSymbol, so
		// the two share one instance.
		Material processing = Mat("HUD_PROCESSING");
		Engine.RegisterAsset("Materials/HUD_BG", Mat("HUD_BG"));
		Engine.RegisterAsset("Materials/HUD_STATUS", Mat("HUD_STATUS"));
		Engine.RegisterAsset("Materials/HUD_PROCESSING", processing);
		GameObject hud = Obj("PRIDALIN_HUD");
		AISHUD script = hud.AddComponent<AISHUD>();
		script.MessageOfHud = Text("Message", hud.transform, "", 0, -1);
		script.ProcessingSymbol = Quad("ProcessingSymbol", hud.transform, 0, 0).gameObject;
		script.ProcessingSymbol.GetComponent<Renderer>().sharedMaterial = processing;
		script.StatusSymbol = Quad("StatusSymbol", hud.transform, 0, 0).gameObject;
		script.BG = Quad("BG", hud.transform, 0, 0, 1, 10, 10).gameObject;
		// The whole HUD tree becomes a prefab registered under "PRIDALIN_HUD".
		Engine.RegisterAsset("PRIDALIN_HUD", Engine.MakePrefab(hud));
	}

	static void BuildStartAlert()
	{
		GameObject root = Obj("PRIDALINStartAlert", null, 100);
		PRIDALINStartAlert alert = root.AddComponent<PRIDALINStartAlert>();
		alert.ThisCamera = Cam("Camera", root.transform);
		alert.CommonParent = Obj("CommonParent", root.transform, 0, 35, -1.651632f).transform;
		alert.MaxMessageSize = 6;
		alert.Title = Text("PRIDALINStartAlert_Title_Text", alert.CommonParent, "", 0, 3);
		alert.Message = Text("PRIDALINStartAlert_Message", alert.CommonParent, "", 0, 1);
		alert.TitleRenderer = Quad("PRIDALINStartAlert_UpperPanel", alert.CommonParent, 0, 3, 0.1f, 8, 1);
		alert.MainBGRenderer = Quad("PRIDALINStartAlert_BG", alert.CommonParent, 0, 0, 0.2f, 8, 7);
		Transform buttons = Obj("Btns", alert.CommonParent).transform;
		// Only the No button's renderer is kept; both buttons get a child named "Label_Text", and
		// of the Yes button just that label is held.
		alert.ButtonRenderer = Button("PRIDALINStartAlert_No_Btn", buttons, -2, -2, 3, 1);
		alert.No = Text("Label_Text", alert.ButtonRenderer.transform, "");
		alert.Yes = Text("Label_Text", Button("PRIDALINStartAlert_Yes_Btn", buttons, 2, -2, 3, 1).transform, "");
	}

	static void BuildImagePopup()
	{
		GameObject root = Obj("PRIDALINImagePopUp", null, 200);
		root.AddComponent<PRIDALINImagePopUp>();
		Cam("PRIDALINImagePopup_Camera", root.transform);
		Transform common = Obj("CommonParent", root.transform, 0, 15, -1.651632f).transform;
		// The image background is 0.1 further back on z than the close button.
		Button("PRIDALINImagePopup_ImageBG", common, 0, 0, 1, 1, 0.1f);
		Button("PRIDALINImagePopup_CloseButton", common, 0, 0, 0.6f, 0.6f);
	}

	static void BuildMorePopup()
	{
		GameObject root = Obj("PRIDALINMorePopUp", null, 300);
		PRIDALINMorePopup_Setup setup = root.AddComponent<PRIDALINMorePopup_Setup>();
		setup.portrait = Obj("Portrait", root.transform);
		setup.landscape = Obj("Landscape", root.transform);
		PRIDALINMorePopUp more = root.AddComponent<PRIDALINMorePopUp>();
		Cam("Camera_PRIDALINMore", root.transform);
		Transform common = Obj("CommonParent", root.transform, 0, -10.9739f, 0.8257318f).transform;
		more.TheBanner = Button("MorePop_Action_UpperBanner", common, 0, 3.5f, 8, 1.5f, -0.5f).transform;
		more.Hide = Obj("Hide", common, 0, 3.5f).transform;
		more.PopUpTitle = Text("MorePop_Title", common, "More Games", 0, 4.5f);
		Button("MorePop_CloseButton", common, 4, 4.5f, 0.8f, 0.8f, -0.5f);
		more.TheContentParent = Obj("ContentParent", common, 0, 1.848677f).transform;
		Transform row = Obj("HorizontalElements", more.TheContentParent).transform;
		for (int i = 1; i <= 3; i++)
		{
			// For i from 1 to 3, x is -3 + 3(i-1), giving -3, 0 and 3; each cell is scaled 2.5 by
			// 1.3 with a collider, and its children scale with it.
			GameObject cell = Obj("Content_" + i, row, -3 + 3 * (i - 1), 0, -0.1f);
			cell.transform.localScale = new Vector3(2.5f, 1.3f, 1);
			cell.AddComponent<Collider>();
			Obj("GameDownload", cell.transform, 0.35f, -0.35f);
			Quad("GameIcon", cell.transform, 0, 0.1f, 0, 0.4f, 0.6f);
			Text("GameTitle", cell.transform, "", 0, -0.35f);
		}
	}

	static void BuildExitPopup()
	{
		GameObject root = Obj("PRIDALINExitPopup", null, 400);
		PRIDALINExitPopup exit = root.AddComponent<PRIDALINExitPopup>();
		exit.ThisCamera = Cam("PRIDALINExitPopup_Camera", root.transform);
		exit.CommonParent = Obj("CommonParent", root.transform, 0, 35, -1.651632f).transform;
		// Yes sits left at x -2 and No sits right at x 2, both at y -1.
		Button("PRIDALINExit_Yes_Btn", exit.CommonParent, -2, -1, 3, 1);
		Button("PRIDALINExit_No_Btn", exit.CommonParent, 2, -1, 3, 1);
	}

	static void BuildListAlert()
	{
		GameObject root = Obj("PRIDALINListAlert", null, 500);
		root.AddComponent<PRIDALINListAlert>();
		Cam("PRIDALINListAlertCamera", root.transform);
		Button("PRIDALINListAlert_CloseButton", root.transform, 3, 3, 1, 1);
	}

	static void BuildDoublePopup<T>(string name, string cameraName, float x) where T : PRIDALINDoublePopup
	{
		GameObject root = Obj(name, null, x);
		T popup = root.AddComponent<T>();
		popup.ThisCamera = Cam(cameraName, root.transform);
		// Names and images share index order: entry 0 at x -2 and entry 1 at x 2.
		popup.GameNames = new[] { Text("GameName_1", root.transform, "", -2, -2), Text("GameName_2", root.transform, "", 2, -2) };
		popup.GameImages = new[] { Quad("GameImage_1", root.transform, -2, 0, 0, 3, 3), Quad("GameImage_2", root.transform, 2, 0, 0, 3, 3) };
	}

	static void BuildLanguageMenu()
	{
		GameObject root = Obj("PRIDALINMultiLanguageMenu", null, 800);
		PatchUnsupportedLanguages patch = root.AddComponent<PatchUnsupportedLanguages>();
		PRIDALINMultiLanguageMenu menu = root.AddComponent<PRIDALINMultiLanguageMenu>();
		menu.patchUnsupportedLanguages = patch;
		menu.animCurve = new PRIDALINAnimationCurve();
		Cam("MultiLanguageMenuCamera", root.transform);
		Quad("BG", root.transform, 0, 0, 1, 10, 10);
		Transform content = Obj("Content", root.transform).transform;
		Transform buttons = Obj("Btns", content).transform;
		Quad("_Frame", buttons, 0, 0, 0.1f);
		string[] languages = { "Arabic", "Chinese", "Dutch", "English", "French", "German", "Hindi", "Japanese", "Korean", "Russian", "Spanish" };
		menu.LanguageBtns = new Transform[languages.Length];
		for (int i = 0; i < languages.Length; i++)
		{
			// Two columns and six rows: x is -2 + 4(i%2) and y is 3.75 - 1.5(i/2), so Russian, at
			// i 9, lands at x 2, y -2.25, and Spanish alone fills the last row.
			menu.LanguageBtns[i] = Button("Language_L_" + languages[i], buttons, -2 + 4 * (i % 2), 3.75f - 1.5f * (i / 2), 3, 1).transform;
		}
		// Indexes 0 and 9 are Arabic and Russian only in this array's order; reordering languages
		// changes which buttons the patch gets.
		patch.arabicBtn = menu.LanguageBtns[0].gameObject;
		patch.russianBtn = menu.LanguageBtns[9].gameObject;
		// Both close buttons have the same name, so a path lookup returns whichever matches first.
		menu.LandscapeClose = Button("Language_CloseBtn", content, 4.5f, 4.5f, 0.8f, 0.8f).gameObject;
		menu.PortraitClose = Button("Language_CloseBtn", content, 0, -4.5f, 0.8f, 0.8f).gameObject;
	}

	// ---- plain parts with blank art ----
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// The parent is set before the position, so the position is local to the parent, or to the
		// world when the parent is null.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static Renderer Quad(string name, Transform parent, float x, float y, float z = 0, float width = 1, float height = 1)
	{
		GameObject go = Obj(name, parent, x, y, z);
		// Width and height go into the scale, with z left at 1.
		go.transform.localScale = new Vector3(width, height, 1);
		Renderer renderer = go.AddComponent<Renderer>();
		renderer.sharedMaterial = Mat(name);
		return renderer;
	}

	static Renderer Button(string name, Transform parent, float x, float y, float width, float height, float z = 0)
	{
		Renderer renderer = Quad(name, parent, x, y, z, width, height);
		renderer.gameObject.AddComponent<Collider>();
		return renderer;
	}

	static TextMesh Text(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		GameObject go = Obj(name, parent, x, y);
		go.AddComponent<Renderer>();
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static Camera Cam(string name, Transform parent)
	{
		return Obj(name, parent, 0, 0, -10).AddComponent<Camera>();
	}

	static Material Mat(string name)
	{
		// Each call makes a new material, so no two quads share one unless it is assigned
		// explicitly, as ProcessingSymbol's is.
		return new Material(Shader.Find("Unlit/Transparent")) { name = name };
	}

	static Texture2D Blank(string name, int width = 8, int height = 8)
	{
		// Textures default to 8 by 8 pixels.
		return new Texture2D(width, height) { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static GUIBarOptions Bar(string name, float height)
	{
		return new GUIBarOptions
		{
			backgroundRect = new Rect(20, 20, 500, height),
			fillRect = new Rect(0, 0, 500, height),
			backgroundImage = Blank(name + "Background"),
			fillImage = Blank(name + "Fill")
		};
	}
}
