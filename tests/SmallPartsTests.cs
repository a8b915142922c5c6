using System.IO;
using PRIDALIN;
using PRIDALIN.Promotion;
using UnityEngine;
using Xunit;

/// <summary>The processing HUD (18), the Android bridge (22), screen and layout helpers (25), screenshots and iOS natives (26), small parts (27).</summary>
public class SmallPartsTests
{
	[Fact]
	public void HudTakesInputWhileShownAndHidesTwoSecondsAfterItsResult()
	{
		// In the default context this reruns the test inside a fresh load and returns true, so
		// only the inner copy reaches the assertions below.
		if (World.Fresh(this)) return;
		World.Start();
		new GameObject("Demo").AddComponent<Demo_HUD>();
		World.Run("wait 0.1");
		GameObject hud = AISHUD.Instance.gameObject;
		Assert.Equal("Loading...", AISHUD.Instance.MessageOfHud.text);
		Assert.True(AISHUD.Instance.ProcessingSymbol.activeSelf);
		// Input stays off for as long as the HUD shows its processing state.
		Assert.False(InputX.enabled);
		World.Run("click 10 10");
		Assert.Equal("Success..!!", AISHUD.Instance.MessageOfHud.text);
		Assert.Equal("SUCESS", AISHUD.Instance.StatusSymbol.GetComponent<Renderer>().sharedMaterial.mainTexture.name);
		// The hide is due two seconds after the result, so at 1.9 s the HUD is still active and by
		// 2.1 s it is hidden with input back on.
		World.Run("wait 1.9");
		Assert.True(hud.activeSelf);
		World.Run("wait 0.2");
		Assert.False(hud.activeSelf);
		Assert.True(InputX.enabled);
		AISHUD.Instance.HideProcessingWithError("Failed");
		Assert.Equal("FAIL", AISHUD.Instance.StatusSymbol.GetComponent<Renderer>().sharedMaterial.mainTexture.name);
		World.Run("wait 1");
		// One second after the error, a new show starts. At 1.5 s after this show, the error's
		// two-second hide would already be due, but the HUD is still active and input is still
		// off.
		AISHUD.Instance.ShowProcessingHud("Again");
		World.Run("wait 1.5");
		Assert.True(hud.activeSelf);
		Assert.False(InputX.enabled);
	}

	[Fact]
	public void AndroidBridgeCallsThePluginsOnTheUiThread()
	{
		if (World.Fresh(this)) return;
		World.Start();
		PRIDALINAndroidNotification.Instance.ScheduleLocalNotification("Title", "Message");
		// The message reaches the plugin with 5 as its third argument; the assertion stops there
		// and does not check the rest of the line.
		Assert.Contains("[android] LocalNotificationManager.ScheduleLocalNotification(Title, Message, 5,", string.Join("\n", Engine.Log));
		Assert.Matches("^[0-9a-f]{16}$", PRIDALINAndroidProcedures.Instance.GetDeviceID());
		World.Run("wait 0.1");
		PRIDALINAndroidProcedures.Instance.SetUpPauseOnCall();
		PRIDALINAndroidProcedures.Instance.RefreshMedia("/sdcard/shot.png");
		// Assert.Single checks that this plugin call is logged exactly once.
		Assert.Single(Engine.Log.FindAll(line => line == "[android] StaticProcedures.SetUpPauseOnCall()"));
		Assert.Contains("[android] StaticProcedures.RefreshMedia(/sdcard/shot.png)", Engine.Log);
	}

	[Fact]
	public void ScreenAndLayoutHelpersMeasureAndScale()
	{
		if (World.Fresh(this)) return;
		World.Start(720, 1280);
		// 720 / 1280 gives 0.5625, and since width is less than height the screen counts as
		// portrait.
		Assert.Equal(0.5625f, ScreenX.aspectRatio);
		Assert.False(ScreenX.isLandScape);
		Camera camera = new GameObject("Camera").AddComponent<Camera>();
		Transform quad = new GameObject("Quad").transform;
		quad.localScale = new Vector3(2, 1, 1);
		Rect rect = quad.FindRectFromQuad(camera);
		// A 2 x 1 quad in front of the default camera projects to 256 x 128 pixels, centred on the
		// screen midpoint (360, 640).
		Assert.Equal(new Rect(360 - 128, 640 - 64, 256, 128), rect);
		// Each component is screen size over rect size, then minus rect offset over rect size. For
		// example, x is 720/256, and z is -(360-128)/256, which is -232/256.
		Assert.Equal(new Vector4(720 / 256f, 1280 / 128f, -232 / 256f, -576 / 128f), rect.RectToUVVector());
		quad.localEulerAngles = new Vector3(0, 0, 90);
		// A 90 degree turn about z swaps the projected width and height.
		Assert.Equal(new Rect(360 - 64, 640 - 128, 128, 256), quad.FindRectFromQuad(camera));
		quad.localEulerAngles = Vector3.zero;
		Renderer renderer = quad.gameObject.AddComponent<Renderer>();
		renderer.sharedMaterial = new Material(Shader.Find("Unlit/Transparent")) { mainTexture = new Texture2D(512, 256) };
		quad.PixelPerfectQuad(2);
		// For a 512 x 256 texture with factor 2, the scale becomes (4, 2, 2).
		Assert.Equal(new Vector3(4, 2, 2), quad.localScale);
		quad.PixelPerfectScale();
		Assert.Equal(8, quad.localScale.x);

		Transform group = new GameObject("Group").transform;
		Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
		a.parent = group;
		b.parent = group;
		b.position = new Vector3(4, 2, 0);
		group.CenterOnChildren();
		// The children sit at (0,0,0) and (4,2,0), so the group moves to their midpoint (2,1,0),
		// and B keeps its world position.
		Assert.Equal(new Vector3(2, 1, 0), group.position);
		Assert.Equal(new Vector3(4, 2, 0), b.position);

		GameObject popup = new GameObject("Popup");
		// Components are added while the object is inactive, so their setup runs only once it is
		// activated with its fields already set.
		popup.SetActive(false);
		popup.AddComponent<ScaleForPortrait>().extraScaleFactor = 2;
		SetSortingLayer sorting = popup.AddComponent<SetSortingLayer>();
		sorting.sortingOrder = 3;
		popup.AddComponent<Renderer>();
		popup.SetActive(true);
		World.Run("wait 0.1");
		Assert.Equal(3, popup.GetComponent<Renderer>().sortingOrder);
		// Portrait aspect 0.5625 over 4/3, times the extra factor 2, gives about 0.84375.
		Assert.Equal(0.5625f / (4f / 3) * 2, popup.transform.localScale.x, 4);

		ScreenX.SetResolutionWithFactor(0.5f);
		// A factor of 0.5 halves the 720 pixel width to 360.
		Assert.Equal(360, Screen.width);
		PRIDALINMonoBehaviourBase based = new GameObject("Based").AddComponent<PRIDALINMonoBehaviourBase>();
		based.AssignParent(group);
		based.AssignLocalPosition(Vector3.one);
		based.Translate(Vector3.up);
		// The group at (2,1,0), plus the local position (1,1,1), plus a move of one unit up, gives
		// (3,3,1).
		Assert.Equal(new Vector3(3, 3, 1), based.m_Transform.position);
	}

	[Fact]
	public void MultilanguagePopupScalesForLandscape()
	{
		if (World.Fresh(this)) return;
		World.Start();
		ScaleMultilanguagePopup scale = new GameObject("Menu").AddComponent<ScaleMultilanguagePopup>();
		scale.landscapFactor = 0.5f;
		World.Run("wait 0.1");
		// The landscape aspect 1280/720 over 4/3, times 0.5, gives about 0.667.
		Assert.Equal(1280f / 720 / (4f / 3) * 0.5f, scale.transform.localScale.x, 4);
	}

	[Fact]
	public void ScreenshotGoesToTheGalleryThroughTheIosNatives()
	{
		if (World.Fresh(this)) return;
		World.Start();
		Camera camera = new GameObject("Shot").AddComponent<Camera>();
		Texture2D shot = AISIOS.TakeScreenShot(camera);
		Assert.Equal(1280, shot.width);
		AISIOS.SavePhotoToGallery(shot);
		Texture2D saved = new Texture2D(1, 1);
		Assert.True(saved.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/screenshot.png")));
		Assert.Equal(720, saved.height);
		Assert.Equal(1136f, AISIOS.GetHeightFromNative());
		Assert.Equal(1136f, AISIOS.NativeHeightDPI);
		Texture2D frame = null;
		SA_ScreenShotMaker.instance.OnScreenshotReady = texture => frame = texture;
		SA_ScreenShotMaker.instance.GetScreenshot();
		// The screenshot callback is not invoked during GetScreenshot; it has only fired after a
		// short wait.
		Assert.Null(frame);
		World.Run("wait 0.1");
		Assert.Equal(720, frame.height);
		Assert.Equal(1280, ScreenX.TakeScreenShot(camera).width);
	}

	[Fact]
	public void SmallPartsDoTheirOneThing()
	{
		if (World.Fresh(this)) return;
		World.Start();
		Assert.Equal("aGVsbG8=", "hello".EncodeTo64());
		Assert.Equal("hello", "aGVsbG8=".DecodeFrom64());
		// The round trip must return non-ASCII characters unchanged.
		Assert.Equal("Größe", "Größe".EncodeBase64String().DecodeBase64String());
		Assert.Equal("market://details?id=com.eltetix.dragonfighterclash", PRIDALINPromotionContants.SharingLink);

		// Before a clip is configured, this call must simply return without throwing.
		PRIDALINPromotionExtraConfig.Instance.PlayBtnClickSound();
		PRIDALINPromotionExtraConfig.Instance.SetConfig(new AudioClip { name = "click" });
		AudioListener.volume = 0;
		// With the listener volume at 0, nothing is played or logged.
		PRIDALINPromotionExtraConfig.Instance.PlayBtnClickSound();
		Assert.DoesNotContain("[audio] click", Engine.Log);
		AudioListener.volume = 1;
		PRIDALINPromotionExtraConfig.Instance.PlayBtnClickSound();
		Assert.Contains("[audio] click", Engine.Log);

		GameObject spark = new GameObject("Spark");
		spark.AddComponent<DestroyScript>().destroyTime = 0.5f;
		GameObject kept = new GameObject("Kept");
		GameObject keeper = new GameObject("Keeper");
		keeper.SetActive(false);
		keeper.AddComponent<DontDestroyer>().PRIDALIN_Promotion_X2 = kept;
		keeper.SetActive(true);
		World.Run("wait 0.4");
		// The object destroys itself after 0.5 s: it is still alive at 0.4 s and gone by 0.6 s.
		Assert.True(spark);
		World.Run("wait 0.2");
		Assert.False(spark);
		World.Run("wait 1");
		Assert.True(World.Printed("[level] 1"));
		// After the level load is printed, the object held by the DontDestroyer still exists.
		Assert.True(kept);

		GPScore score = new GPScore(10, 1, default(GPBoardTimeSpan), default(GPCollectionType), "board", "player");
		score.UpdateScore(25);
		// UpdateScore replaces the starting score of 10 with 25.
		Assert.Equal(25, score.score);
		AIInstructionsSet set = new AIInstructionsSet { aiInfo = new ScriptableObject() };
		AIInstructionsSet copy = (AIInstructionsSet)set.Clone();
		Assert.NotSame(set, copy);
		// The clone is a new object that shares the same aiInfo reference, so the copy is shallow.
		Assert.Same(set.aiInfo, copy.aiInfo);
	}
}
