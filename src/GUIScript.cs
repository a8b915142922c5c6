/*
 * Drives the in-fight HUD and the pause and level-complete menus by reacting to the UFE events
 * subscribed in Awake. OnGameBegins creates the name, timer and info text objects and seeds the
 * displayed life values, while OnNewAlert and CreateAlert spawn short-lived alert texts.
 * DoFixedUpdate slides alerts into place, drains the displayed life toward the real value and
 * toggles pause on a Start press. OnGUI draws round markers, life bars and gauge bars, scaled from
 * a 1280x720 layout. The button handlers, Update and DoFixedUpdate share isRunning, showEndMenu
 * and UFE's pause state, and the text objects are destroyed when the game ends or the player goes
 * home.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class GUIScript : UFEUpdate
{
	public GUISkin customSkin;

	public AudioClip selectSound;
	public AudioClip youwonSound;
	public AudioClip youlooseSound;
	
	/// <summary>
	/// Several of these are overwritten at runtime by GameObject.Find lookups on clone names, so
	/// inspector values do not last.
	/// </summary>
	public GameObject JoyStickObject,FontObject4,HomeGo,CharacterGO,LevelGO;
	public GameObject PausePanel,SoundButtonGO,MusicButtonGO;
	public Texture2D[] SoundButtonImg,MusicButtonImg;


	public GameObject LevelCompletePanel;

	public AudioSource MyAudioss;


	private CharacterInfo player1;
	
	private Vector2 player1NameLocation;
	private Vector2 player1AlertLocation;
	
	private TextAnchor player1Anchor;
	/// <summary>
	/// Target life is the displayed value, which lags behind currentLifePoints. Total life is the
	/// life at game start and serves as the bar's full width.
	/// </summary>
	private float player1TargetLife, player1TotalLife;

	private GameObject player1AlertGO;
	private GameObject player1NameGO;
	
	private int player1Rounds;
	
	private CharacterInfo player2;
	
	private Vector3 player2NameLocation;
	private Vector3 player2AlertLocation;

	private TextAnchor player2Anchor;
	private float player2TargetLife, player2TotalLife;
	
	private GameObject player2AlertGO;
	private GameObject player2NameGO;

    private GameObject infoGO;
    private GameObject timerGO;
	
	private int player2Rounds;
	
	private GameObject mainAlertGO;
	
	private Vector2 mainAlertLocation;
	
	/// <summary>
	/// Set when the level-complete panel opens. While it is true, Update hides the on-screen
	/// controls and the Start button does not toggle pause.
	/// </summary>
	private bool showEndMenu;
	
	/// <summary>
	/// True from OnGameBegins until the game ends or the player goes home. It gates input
	/// recording, fixed updates, HUD drawing and Escape handling.
	/// </summary>
	public bool isRunning;

    private GameObject LevelCompletePanelGO;

    /// <summary>
    /// Recent input icons for each player, one array per input event, kept to at most 12 entries by
    /// OnInput.
    /// </summary>
    private List<Texture[]> player1ButtonPresses;
    private List<Texture[]> player2ButtonPresses;

    void Awake ()
    {
        player1ButtonPresses = new List<Texture[]>(12);
        player2ButtonPresses = new List<Texture[]>(12);

		// Every UFE callback the HUD reacts to is wired here, including handlers whose bodies are
		// empty.
		UFE.OnGameBegin       += OnGameBegins;
		UFE.OnGameEnds        += OnGameEnds;
		UFE.OnRoundBegins     += OnRoundBegins;
		UFE.OnRoundEnds       += OnRoundEnds;
		UFE.OnLifePointsChange+= OnLifePointsChange;
		UFE.OnNewAlert        += OnNewAlert;
		UFE.OnHit             += OnHit;
		UFE.OnMove            += OnMove;
        UFE.OnTimer           += OnTimer;
        UFE.OnInput           += OnInput;
    }
	
	private void Start()
	{
        // Replaces any inspector value with the spawned controller clone. That clone must exist by
        // Start, because later code calls SetActive on it directly.
        JoyStickObject = GameObject.Find("CF-UFE-4Buttons(Clone)");
        // Forces debug mode off whenever the config has it on.
        if (UFE.config.debugMode) UFE.SetDebugMode(false);
    }


	#region UI Events
	
	public void Action_CloseButton()
	{
		Debug.Log("Close Click");
		// Resumes the game and restores the on-screen controls that Update hid while the game was
		// paused.
		UFE.PauseGame(false);
 		UFE.PlaySound(selectSound);
        PausePanel.SetActive(false);

		JoyStickObject.SetActive(true);
		if(FontObject4!=null){
			FontObject4.SetActive(true);
		}

	}


	public void Action_SoundButton()
	{
		Debug.Log("Sound Click");
		// The select sound plays only after effects are switched back on, so the click is heard.
		// Image 1 marks off and image 0 marks on, set on the shared material so every renderer
		// using it changes.
		if(UFE.GetSoundFX()){
			Debug.Log("SFX Off");
			UFE.SetSoundFX(false);
			SoundButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture=SoundButtonImg [1];
		}else{
			Debug.Log("SFX On");
			UFE.SetSoundFX(true);
			SoundButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture=SoundButtonImg [0];
			UFE.PlaySound(selectSound);
		}
	}

	public void Action_MusicButton()
	{
		// The click plays before the toggle, so it sounds whichever state music ends in.
		UFE.PlaySound(selectSound);
		if(UFE.GetMusic()){
			Debug.Log("Music Off");
			UFE.SetMusic(false);
			MusicButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture=MusicButtonImg [1];
		}else{
			Debug.Log("Music On");
			UFE.SetMusic(true);
			MusicButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture=MusicButtonImg [0];
		}
	}
	
	public void Action_HomeButtonOnPauseMenu()
	{
		Debug.Log("Go to Home");
		UFE.PlaySound(selectSound);
		// Clearing showEndMenu and isRunning stops Update and DoFixedUpdate from treating the
		// scene as a live fight. The game is unpaused before EndGame, and the intro is started
		// last.
		showEndMenu = false;


		Destroy(mainAlertGO);
		Destroy(player1NameGO);
		Destroy(player2NameGO);
		Destroy(infoGO);
		Destroy(timerGO);
		player1ButtonPresses.Clear();
		player2ButtonPresses.Clear();

		isRunning = false;
		UFE.PauseGame(false);
		UFE.EndGame();
		PausePanel.SetActive(false);
		UFE.StartIntro(2);
	}
	
	/// <summary>
	/// The level-complete buttons share one pattern: leave the end menu, hide the panel and remove
	/// the last main alert, such as a 60-second result message.
	/// </summary>
	public void Action_CharacterSelectionButton()
	{
		UFE.PlaySound(selectSound);
		Debug.Log("Character Select");
		UFE.StartCharacterSelect(2);
		showEndMenu = false;
		LevelCompletePanel.SetActive(false);
		Destroy(mainAlertGO);
	}
	
	public void Action_LevelSelectionButton()
	{
		UFE.PlaySound(selectSound);
		Debug.Log("Stage Select");
		UFE.StartStageSelect(2);
		showEndMenu = false;
		LevelCompletePanel.SetActive(false);
		Destroy(mainAlertGO);
	}
	
	public void Action_HomeButtonOnLevelComplete()
	{
		UFE.PlaySound(selectSound);
		Debug.Log("Main Menu");
		LevelCompletePanel.SetActive(false);
		UFE.StartIntro(2);
		showEndMenu = false;
		Destroy(mainAlertGO);
	}
	
	#endregion
	#region Event Handlers
	
	private void OnGameBegins(CharacterInfo player1, CharacterInfo player2, StageOptions stage)
	{
        // The panel is looked up by path and hidden, so a new game starts without the previous end
        // screen.
        LevelCompletePanelGO = GameObject.Find("GameUI/LevelCompletePanel");
        if (LevelCompletePanelGO != null) LevelCompletePanelGO.SetActive(false);

		Debug.Log("####### Game Begin  ########");
		

		this.player1 = player1;
		this.player1TargetLife = player1.lifePoints;
        this.player1TotalLife = player1.lifePoints;
		// Positions are fractions of the screen used by GUIText: player 1 text sits near the
		// top-left and player 2 is mirrored at the top-right.
		player1NameLocation = new Vector2(0.02f, 0.90f);
		player1AlertLocation = new Vector2(0.06f, 0.76f);
		player1Anchor = TextAnchor.UpperLeft;
	    player1NameGO = CreateText(player1.characterName, UFE.config.guiOptions.characterNameFont, 1, player1NameLocation, player1Anchor);

		this.player2 = player2;
		this.player2TargetLife = player2.lifePoints;
        this.player2TotalLife = player2.lifePoints;
		player2NameLocation = new Vector2(0.98f, 0.90f);
		player2AlertLocation = new Vector2(0.94f, 0.76f);
		player2Anchor = TextAnchor.UpperRight;
		player2NameGO = CreateText(player2.characterName, UFE.config.guiOptions.characterNameFont, 1, player2NameLocation, player2Anchor);

		mainAlertLocation = new Vector2(0.5f, 0.6f);
		
        // The timer text exists only when rounds are timed; OnTimer skips the update when it is
        // null.
        if (UFE.config.roundOptions.hasTimer)
        {
            Vector2 timerLocation = new Vector2(0.5f, 0.96f);
            timerGO = CreateText(UFE.config.roundOptions.timer.ToString(), UFE.config.guiOptions.menuFontBig, 0.8f, timerLocation, TextAnchor.MiddleCenter);
        }

        infoGO = new GameObject("Info");
		infoGO.AddComponent<GUIText>();
		GUIText infoGUIText = infoGO.GetComponent<GUIText>();

		// Example at 1920x1080: x = 960 - 52*1.5 = 882 and y = 1080 - 45*1.5 = 1012.5 pixels.
		infoGUIText.pixelOffset = new Vector2(Screen.width/2-(52*(Screen.width/1280.0f)), Screen.height-(45*(Screen.height/720.0f)));
		infoGUIText.alignment = TextAlignment.Center;
		infoGUIText.color = Color.white;

		isRunning = true;
		player1Rounds = 0;
		player2Rounds = 0;

        // Round counts and input history start over with each game.
        player1ButtonPresses.Clear();
        player2ButtonPresses.Clear();
	}

    private void OnTimer(float timer)
    {
        // Rounds to whole seconds, so 42.6 shows as "43".
        if (timerGO != null) timerGO.GetComponent<GUIText>().text = Mathf.Round(timer).ToString();
    }

    private void OnInput(InputReferences[] inputReferences, int player)
    {
        // Ignored outside a fight or when the event carries no inputs.
        if (!isRunning) return;
        if (inputReferences == null || inputReferences.Length == 0) return;

        List<Texture2D> buttons = new List<Texture2D>(inputReferences.Length);
        foreach (InputReferences input in inputReferences)
        {
            // Only inputs with an active icon are kept, and an event that yields none adds no
            // entry.
            if (input.activeIcon != null) buttons.Add(input.activeIcon);
        }

        if (player == 1)
        {
            if (buttons.Count > 0) player1ButtonPresses.Add(buttons.ToArray());
            // Trimming after each add keeps at most 12 entries: the 13th press drops the oldest
            // one.
            if (player1ButtonPresses.Count >= 13) player1ButtonPresses.RemoveAt(0);
        }
        else
        {
            if (buttons.Count > 0) player2ButtonPresses.Add(buttons.ToArray());
            if (player2ButtonPresses.Count >= 13) player2ButtonPresses.RemoveAt(0);
        }
    }


    private void OnGameEnds(CharacterInfo winner, CharacterInfo loser)
    {
        // The menu screen clones are searched by name, and the panel opens only when none of them
        // is present. A game that ends while a menu screen exists therefore shows no
        // level-complete panel.
        this.HomeGo = GameObject.Find("HomeScreen(Clone)");
        this.CharacterGO = GameObject.Find("CharacterSelectScreen(Clone)");
        this.LevelGO = GameObject.Find("StageSelectScreen(Clone)");

        if ((this.HomeGo == null) && (this.CharacterGO == null) && (this.LevelGO == null))
        {
            this.FontObject4 = GameObject.Find("Font4_Prefab(Clone)");

            Debug.Log("Level Complete Panel Active");
            showEndMenu = true;
            isRunning = false;

		    Destroy(player1NameGO);
		    Destroy(player2NameGO);
            Destroy(infoGO);
            Destroy(timerGO);

            LevelCompletePanel.SetActive(true);
        }
    }

	private void OnRoundBegins(int round)
	{
		// Leftover player alerts and the input history are cleared at the start of each round.
		if (player1AlertGO != null) Destroy(player1AlertGO);
		if (player2AlertGO != null) Destroy(player2AlertGO);

        player1ButtonPresses.Clear();
        player2ButtonPresses.Clear();
	}

	private void OnRoundEnds(CharacterInfo winner, CharacterInfo loser)
	{
		// Any winner other than player1 counts as a round won by player 2.
		if (winner.Equals(player1))
		{
			Debug.Log("On Round End -- > Player 1 won");
			player1Rounds++;
			// Music is lowered to 0.1 while the result clip plays. Invoke restores it to 1 after
			// 1.5 s by calling SoundIncrease by name, so renaming that method stops the restore.
			if (UFE.GetMusic ())
			{
				UFE.SetVolume(0.1F);
				MyAudioss.PlayOneShot(youwonSound , 1.0f);
			}
			
		}
		else
		{
			if (UFE.GetMusic ())
			{
				UFE.SetVolume(0.1F);
				MyAudioss.PlayOneShot(youlooseSound,1.0f);
			}
			Debug.Log("On Round End -- > Player 2 won");
			player2Rounds++;
		}

		Invoke ("SoundIncrease", 1.5f);
	}

	private void SoundIncrease(){
		UFE.SetVolume (1f);
	}

	private void OnMove(MoveInfo move, CharacterInfo player)
	{
	}

	private void OnNewAlert(string alertMsg, CharacterInfo player)
	{
		// Player alerts start 0.1 further outward than their resting spot and are slid back by
		// DoFixedUpdate. The checks run in order, so a player match is tested before any of the
		// text checks.
		if (player == player1) {
			Vector3 newPosition = player1AlertLocation;
			newPosition.x -= 0.1f;
			player1AlertGO = CreateAlert(player1AlertGO, alertMsg, 2.0f, newPosition, player1Anchor);
		}
		else if (player == player2)
		{
			Vector3 newPosition = player2AlertLocation;
			newPosition.x += 0.1f;
			player2AlertGO = CreateAlert(player2AlertGO, alertMsg, 2.0f, newPosition, player2Anchor);
		}
		else if(alertMsg.IndexOf("Round") != -1)
		{
			// Main alerts that contain "Round" last 2 s and the fight message lasts 1 s; every
			// other main message stays for 60 s.
			Vector3 newPosition = mainAlertLocation;
			newPosition.z = 1;
			mainAlertGO = CreateAlert(mainAlertGO, alertMsg, 2.0f, newPosition, TextAnchor.MiddleCenter);
		}
		else if(alertMsg == UFE.config.selectedLanguage.fight) {
			Vector3 newPosition = mainAlertLocation;
			newPosition.z = 1;
			mainAlertGO = CreateAlert(mainAlertGO, alertMsg, 1f, newPosition, TextAnchor.MiddleCenter);
		}
		else
		{
			Vector3 newPosition = mainAlertLocation;
			newPosition.z = 1;
			mainAlertGO = CreateAlert(mainAlertGO, alertMsg, 60f, newPosition, TextAnchor.MiddleCenter);
		}
	}
	
	private void OnLifePointsChange(float newLife, CharacterInfo player)
	{

	}
	
	private void OnHit(HitBox strokeHitBox, MoveInfo move, CharacterInfo hitter)
	{
	}
	#endregion
	
	#region Draw Methods
	
	private void Update () {


        // While the game is paused or the end menu is shown, the joystick and FontObject4 are
        // hidden every frame until Action_CloseButton shows them again.
        if (UFE.isPaused() || showEndMenu)
        {
			if(FontObject4!=null){
				FontObject4.SetActive(false);
			}
			JoyStickObject.SetActive(false);

        }

        // Escape resumes a paused fight and pauses a running one. From the level-complete panel it
        // goes home through the pause-menu handler.
        if (PRIDALIN.InputX.GetKeyUp(KeyCode.Escape))
        {
            if (isRunning && UFE.isPaused())
            {
                Debug.Log("Play");
                Action_CloseButton();
            }
            else if (isRunning && !UFE.isPaused())
            {
				// FontObject4 is looked up again on pause, so the current clone is the one hidden
				// and later restored.
				FontObject4 = GameObject.Find("Font4_Prefab(Clone)");
                Debug.Log("pause");
                PausePanel.SetActive(true);
                UFE.PauseGame(true);
            }
            else if (LevelCompletePanel.activeSelf)
            {
                Action_HomeButtonOnPauseMenu();
            }
        }


		
	}
	


	public override void DoFixedUpdate()
	{
		if (!isRunning) return;
		
		// Each step moves an alert 15 * fixedDeltaTime of the remaining distance to its spot; at
		// 0.02 s that is 30% per step.
		if (player1AlertGO!=null) GOTween(player1AlertGO, player1AlertLocation, 15);
		if (player2AlertGO!=null) GOTween(player2AlertGO, player2AlertLocation, 15);

		// Displayed life drains toward the real value at 500 points per second, which is 10 per
		// step at 0.02 s. It jumps up at once if the real life is higher.
		if (player1TargetLife > UFE.config.player1Character.currentLifePoints) player1TargetLife -= 500 * Time.fixedDeltaTime;
        if (player1TargetLife < UFE.config.player1Character.currentLifePoints) player1TargetLife = UFE.config.player1Character.currentLifePoints;
		
		if (player2TargetLife > UFE.config.player2Character.currentLifePoints) player2TargetLife -= 500 * Time.fixedDeltaTime;
        if (player2TargetLife < UFE.config.player2Character.currentLifePoints) player2TargetLife = UFE.config.player2Character.currentLifePoints;


        AbstractInputController player1Controller = UFE.GetPlayer1Controller();
        AbstractInputController player2Controller = UFE.GetPlayer2Controller();
        // A Start press from either ready controller toggles pause, but only when the end menu is
        // off and no menu screen clone is present.
        if ((player1Controller != null && player1Controller.isReady && player1Controller.GetButtonDown(ButtonPress.Start)) || 
            (player2Controller != null && player2Controller.isReady && player2Controller.GetButtonDown(ButtonPress.Start)))
        {

            this.HomeGo = GameObject.Find("HomeScreen(Clone)");
            this.CharacterGO = GameObject.Find("CharacterSelectScreen(Clone)");
            this.LevelGO = GameObject.Find("StageSelectScreen(Clone)");

            if (!showEndMenu && this.HomeGo == null && this.CharacterGO == null && this.LevelGO == null) {

                if (UFE.isPaused())
                {
                    Debug.Log("Play");
                    PausePanel.SetActive(false);
                    UFE.PauseGame(false);
                    JoyStickObject.SetActive(true);
                    if (FontObject4 != null) FontObject4.SetActive(true);
                }
                else
                {
                    this.FontObject4 = GameObject.Find("Font4_Prefab(Clone)");
                    Debug.Log("pause");
                    PausePanel.SetActive(true);
                    UFE.PauseGame(true);
                }
            }
		}
	}


    private void OnGUI()
	{
		GUI.skin = customSkin;
		GUI.skin.label.fontSize = 20;
        // The skin is applied before the early return. Nothing else is drawn until a game is
        // running with a player 1 character set.
        if (!isRunning || UFE.config.player1Character == null) return;

        //draw player 1 rounds
        for (int i = 0; i < player1Rounds; i++)
        {
            Texture2D roundWon = UFE.config.guiOptions.roundWonMarker;
            if (roundWon != null)
            {
                // Markers spread outward from the centre in 1280x720 units. With a 100-wide
                // marker, the third one (i = 2) sits at x = 520 - 100 = 420 for player 1 and at
                // 700 + 100 = 800 for player 2. Each marker is drawn 85 units smaller than its
                // texture.
                int x = (520 - (roundWon.width * i)/2);
                Rect roundWonRect = new Rect(x, 0, roundWon.width - 85, roundWon.height - 85);
                GUI.DrawTexture(SetResolution(roundWonRect), roundWon);
            }
        }

        //draw player 2 rounds
        for (int i = 0; i < player2Rounds; i++)
        {
            Texture2D roundWon = UFE.config.guiOptions.roundWonMarker;
            if (roundWon != null)
            {
                int x = (700 + (roundWon.width * i)/2);
                Rect roundWonRect = new Rect(x, 0, roundWon.width - 85, roundWon.height - 85);
                GUI.DrawTexture(SetResolution(roundWonRect), roundWon);
            }
        }


        // Life bars use the lagging target values. Gauge bars read the characters' gauge points
        // directly and are drawn only when gauges are enabled and a background image is set.
        DrawBar(UFE.config.guiOptions.lifeBarOptions1, Side.Left, player1TargetLife, player1TotalLife, true);
        DrawBar(UFE.config.guiOptions.lifeBarOptions2, Side.Right, player2TargetLife, player2TotalLife, true);

        if (!UFE.config.guiOptions.hasGauge) return;

        if (UFE.config.guiOptions.gaugeBarOptions1.backgroundImage != null) DrawBar(UFE.config.guiOptions.gaugeBarOptions1, Side.Left, UFE.config.player1Character.currentGaugePoints, UFE.config.player1Character.maxGaugePoints, false);
        if (UFE.config.guiOptions.gaugeBarOptions2.backgroundImage != null) DrawBar(UFE.config.guiOptions.gaugeBarOptions2, Side.Right, UFE.config.player2Character.currentGaugePoints, UFE.config.player2Character.maxGaugePoints, false);

    }
	
	private void GOTween(GameObject gameObject, Vector3 destination, float speed)
	{
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, destination, Time.fixedDeltaTime * speed);
	}
	
	private void DrawBar(GUIBarOptions guiBar, Side side, float currentValue, float totalValue, bool topGUI)
	{
		Rect backgroundRect = SetResolution(guiBar.backgroundRect);
		Rect fillRect = SetResolution(guiBar.fillRect);
		Rect targetFillRect;
		// Despite its name, targetPercentage is a width in pixels: current over total, times the
		// fill width. For example, a fill width of 400 with 300 of 600 life gives 200, and
		// fillDifference is also 200.
		float targetPercentage = currentValue/totalValue * fillRect.width;

		float fillDifference = fillRect.width - targetPercentage;

		// The right bar's background is mirrored across the screen and drawn with a negative
		// width, which flips the image. Its fill keeps its left edge and loses width from the
		// right.
		if (side == Side.Right)
		{
			backgroundRect.x = Screen.width - backgroundRect.width - backgroundRect.x;

            if (topGUI) targetFillRect = new Rect(fillRect.x, fillRect.y, targetPercentage, fillRect.height);
            else targetFillRect = new Rect(fillRect.x, backgroundRect.height - fillRect.height - fillRect.y, targetPercentage, fillRect.height);
		}
		else
		{
			// The left bar's fill keeps its right edge and loses width from the left; in the
			// example above it starts 200 in from fillRect.x.
			float x = fillRect.x + (fillRect.width - targetPercentage);

            if (topGUI) targetFillRect = new Rect(x, fillRect.y, currentValue / totalValue * fillRect.width, fillRect.height);
            else targetFillRect = new Rect(x, backgroundRect.height - fillRect.height - fillRect.y, currentValue / totalValue * fillRect.width, fillRect.height);
		}

        // Bars that are not top bars (the gauges) are placed from the bottom of the screen, with y
        // measured upward.
        if (!topGUI) backgroundRect.y = Screen.height - backgroundRect.height - backgroundRect.y;

		//DRAW BACKGROUND
		if (side == Side.Left) GUI.DrawTexture(backgroundRect, guiBar.backgroundImage);
		else GUI.DrawTexture(new Rect(backgroundRect.x+backgroundRect.width, backgroundRect.y, -backgroundRect.width , backgroundRect.height), guiBar.backgroundImage);
		
		//DRAW MASK
		GUI.BeginGroup(backgroundRect);
		
		// The fill group's rect is relative to the background group, and anything drawn inside it
		// is clipped to the filled width.
		GUI.BeginGroup(targetFillRect);
		// Draw the selected Image within the partial fill rectangle.
		if (side==Side.Right)
		{
			// The image is drawn from the group's origin, so the clipped area shows its left-hand
			// part.
			GUI.DrawTexture(new Rect(0,0,fillRect.width,fillRect.height), guiBar.fillImage, ScaleMode.ScaleAndCrop);
		} 
		else
		{
			// The full-width image is offset by -fillDifference so it stays aligned with the full
			// bar, and the clip shows only its right-hand part.
			GUI.DrawTexture(new Rect(-fillDifference,0,fillRect.width,fillRect.height), guiBar.fillImage, ScaleMode.ScaleAndCrop);
		}
		GUI.EndGroup();
		
		GUI.EndGroup();
	}
	
	private Rect SetResolution(Rect rect)
	{
		// Scales a rect from the 1280x720 layout to the current screen. At 1920x1080 both factors
		// are 1.5, so (520, 0, 100, 100) becomes (780, 0, 150, 150).
		rect.x*=(Screen.width/1280f);
		rect.y*=(Screen.height/720f);
		rect.width*=(Screen.width/1280f);
		rect.height*=(Screen.height/720f);

		return rect;
	}
	#endregion
	
	#region Helper Methods
	
	private GameObject CreateAlert(GameObject alertGO, string msg, float killTime, Vector3 newPosition, TextAnchor anchor)
	{
 
       // Each slot holds one alert: the previous object is destroyed before the new one is made,
       // and a positive killTime schedules the new one's removal.
       if (alertGO!=null)
		Destroy(alertGO);
		
		alertGO = CreateText(msg, UFE.config.guiOptions.alertFont, 1, newPosition, anchor);

			
		if (killTime > 0)
			Destroy(alertGO, killTime);

		return alertGO;
	}

	private GameObject CreateText(string txt, FontId fontId, float size, Vector3 newPosition, TextAnchor newAchor)
	{
		// The font prefab must carry a GUIText component, since its anchor, alignment and text are
		// set next. Its scale is multiplied by size, for example 0.8 for the timer.
		FontOptions fontOptions = UFE.GetFont(fontId);
		if (fontOptions.fontPrefab == null) Debug.LogError("Font prefab not found! Make sure you have all font prefabs set in the Global Editor");

		GameObject textGO = (GameObject)Instantiate(fontOptions.fontPrefab, newPosition, Quaternion.identity);
		textGO.GetComponent<GUIText>().anchor = newAchor;
		textGO.GetComponent<GUIText>().alignment = TextAlignment.Center;
		textGO.GetComponent<GUIText>().text = txt;
		textGO.transform.localScale *= size;
		return textGO;
	}
	
	#endregion
}
