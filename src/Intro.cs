/*
 * Drives a title menu: it shows the current sound, music, AI engine and difficulty settings as
 * button textures, toggles those settings through UFE, opens and closes the option, hint and shop
 * panels, and starts character selection. ScreenNumber records which panel is open, so the back
 * key in Update closes that panel, and each open or close also tells the exit-popup handler that
 * the home view ended or started. The remove-ads purchase is requested from the in-app manager,
 * and the result comes back through PurchaseSuccess, which OnEnable subscribes. AnimationData is a
 * separate serializable record of per-clip animation settings.
 */
using UnityEngine;
using System;
public class IntroScript : MonoBehaviour {
	public AudioClip selectSound;
	public GameObject OptionPanelGO;
	public GameObject HintPanelGO;
	public GameObject ShopPanelGO;
	public GameObject RemoveAdsButtonGO;
	public GameObject RemoveAdsTextGO;
	public GameObject PurchasedTextGO;
	public GameObject PriceTextGO;
	
	public GameObject SoundButtonGO;
	public GameObject MusicButtonGO;
	public GameObject AiEngineButtonGO;
	public GameObject DifficultyButtonGO;
	
	/// <summary>
	/// Every texture array uses the same index scheme as the toggles below: 0 for on, RandomAI or
	/// Easy, 1 for off, FuzzyAI or Normal, and 2 for Hard, so the difficulty array needs three
	/// entries and the others two.
	/// </summary>
	public Texture2D[] SoundButtonImg;
	public Texture2D[] MusicButtonImg;
	public Texture2D[] AiEngineButtonImg;
	public Texture2D[] DifficultyButtonImg;
	
	
	/// <summary>
	/// Set by the first Action_PlayButton click so that more taps during the 0.5 second delay
	/// schedule character selection only once; only OnEnable clears it.
	/// </summary>
	private bool playbuttonbool; 
	/// <summary>
	/// 0 is the home view, 1 the shop, 2 the hint panel and 3 the option panel; each open action
	/// sets it and each close action sets it back to 0.
	/// </summary>
	private int ScreenNumber;

	public GameObject LevelCompletePanelGO;
	public GameObject MoreBtn;
	public Renderer moreBtnRenderr;

	/// <summary>
	/// Each enable resets the play guard and back-key state, and re-subscribes TitleFun and
	/// PurchaseSuccess. OnDisable removes the handlers, so repeated enable/disable cycles never stack
	/// duplicate handlers.
	/// </summary>
	void OnEnable(){
		ScreenNumber =0;//exit popup
		PRIDALINExitPopupInteraction.HomeViewStarted();

		PRIDALIN.PRIDALINLocalizationController.Instance.languageChanged += TitleFun;
		PRIDALIN.PRIDALINInAppManager.Instance.onProductPurchasedSuccessfully += PurchaseSuccess;

		playbuttonbool =false;

		// Defaulting to Easy here matters because the difficulty branch below reads
		// difficultyLevel from this value.
		if(UFE.GetAIDifficulty() == null)
		{
			UFE.SetAIDifficulty(AIDifficultyLevel.Easy);
		}
		
		if(UFE.GetSoundFX())
		{
			// Writing to sharedMaterial changes the material asset itself, so any other renderer
			// sharing it shows the same texture.
			SoundButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = SoundButtonImg[0];
		}
		else
		{
			SoundButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = SoundButtonImg[1];
		}
		if(UFE.GetMusic())
		{
			MusicButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = MusicButtonImg[0];
		}
		else
		{
			MusicButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = MusicButtonImg[1];
		}
		
		// The AI engine texture is only refreshed when the add-on is present, matching
		// Action_AiEngineButton, which ignores clicks otherwise.
		if(UFE.isAiAddonInstalled)
		{
			if(UFE.GetAIEngine() == AIEngine.RandomAI)
			{
				AiEngineButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = AiEngineButtonImg[0];
			}
			else 
			{
				AiEngineButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = AiEngineButtonImg[1];
			}
		}
		
		//difficulty btn:
		if(UFE.GetAIEngine() == AIEngine.FuzzyAI)
		{
			if(UFE.GetAIDifficulty().difficultyLevel == AIDifficultyLevel.Normal)
			{
				DifficultyButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = DifficultyButtonImg[1];
			}
			else if(UFE.GetAIDifficulty().difficultyLevel == AIDifficultyLevel.Easy)
			{
				DifficultyButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = DifficultyButtonImg[0];
			}
			else
			{
				DifficultyButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = DifficultyButtonImg[2];
			}
		}
		
		PRIDALIN.Promotion.PRIDALINPromotion.Instance.SetMoreBtnRenderer(moreBtnRenderr);

		PRIDALIN.Promotion.PRIDALINPromotion.Instance.AtGameStart();	
	
	}

    /// <summary>
    /// Handler for the localization controller's languageChanged event, subscribed in OnEnable; it
    /// switches on the selected language's name.
    /// </summary>
    void TitleFun()
    {
		switch (PRIDALIN.PRIDALINLocalizationController.GetSelectedLanguage.ToString())
        {
            case "Arabic":
                break;
            case "Chinese":
                break;
            case "Dutch":
                break;
            case "English":

                break;
            case "French":
                break;
            case "German":
                break;
            case "Japanese":
                break;
            case "Korean":
                break;
            case "Russian":
                break;
            case "Spanish":
                break;
            default:
                break;
        }
    }

	void Update(){
			// The back key closes whichever panel ScreenNumber names; on the home view (0) it only
			// logs.
			if(PRIDALIN.InputX.GetKeyUp(KeyCode.Escape))
			{
				if(ScreenNumber ==0){
					Debug.Log("ExitPopUp");
				}
				else if(ScreenNumber == 1)// close shoppanel
				{
					Action_CloseShopPanel ();
				}else if(ScreenNumber ==2)// Close HintPanel
				{
					Action_CloseHintPanel ();
				}else if(ScreenNumber ==3)// close option panel
				{
					Action_CloseButton();
				}
			}
		
	}
	
	// Use this for initialization
	void Start(){

		PRIDALINAndroidNotification.Instance.ScheduleLocalNotification(PRIDALIN.PRIDALINLocalizationExtended.TranslateIfAvailable("Dragon Fighter Clash"),PRIDALIN.PRIDALINLocalizationExtended.TranslateIfAvailable("Lets Fight With Real Fighters..!!"));

		// Runs once, after the first OnEnable, so the language is forced to English at startup.
		UFE.SetLanguage("English");
		// The inspector value of this field is replaced by the object found at this scene path,
		// and the panel is hidden only if the path exists.
		LevelCompletePanelGO = GameObject.Find("GameUI/LevelCompletePanel");
		if(LevelCompletePanelGO != null)
		{
			LevelCompletePanelGO.SetActive(false);
		}
		
	}
	public void StartCharacterSelect()
	{
		UFE.StartCharacterSelect(2.0f);
		Debug.Log("call to character selection");
	}
	public void Action_PlayButton()
	{
		if(!playbuttonbool)
		{
			playbuttonbool =true;

		Debug.Log("PlayButton Click");
		UFE.PlaySound(selectSound);
		
		// UFE.DelayAction runs StartCharacterSelect after half a second, which then asks UFE to
		// start character selection with 2.0 as its argument.
		UFE.DelayAction(StartCharacterSelect,0.5f);

		PRIDALINExitPopupInteraction.HomeViewEnded();
		}
	}
	
	public void Action_OptionButton()
	{
		Debug.Log("OptionButton Click");
		UFE.PlaySound(selectSound);
		
		OptionPanelGO.SetActive(true);
        ScreenNumber = 3;

		PRIDALINExitPopupInteraction.HomeViewEnded();
	}
	public void Action_CloseButton()
	{
		Debug.Log("Close Click");
		UFE.PlaySound(selectSound);
		
		OptionPanelGO.SetActive(false);
        ScreenNumber =0;


		PRIDALINExitPopupInteraction.HomeViewStarted();
	}
	public void Action_HintButton()
	{
		Debug.Log("HintButton Click");
		UFE.PlaySound(selectSound);
		
		HintPanelGO.SetActive(true);
        ScreenNumber = 2;

		PRIDALINExitPopupInteraction.HomeViewEnded();
	}
	public void Action_CloseHintPanel()
	{
		Debug.Log("CloseHint Click");
		UFE.PlaySound(selectSound);
		
		HintPanelGO.SetActive(false);
        ScreenNumber =0;

		PRIDALINExitPopupInteraction.HomeViewStarted();
	}
	public void Action_ShopButton()
	{
		Debug.Log("Shop Click");
		UFE.PlaySound(selectSound);
			
		ShopPanelGO.SetActive(true);
        ScreenNumber = 1;

		PRIDALINExitPopupInteraction.HomeViewEnded();
	}
	public void Action_RemoveAds()
	{
		Debug.Log("RemoveAds Click");
		UFE.PlaySound(selectSound);

		// Only the purchase request is made here; the UI change happens later in PurchaseSuccess
		// when the in-app manager reports the same product id.
		PRIDALIN.PRIDALINInAppManager.Instance.PurchaseProduct("<PRODUCT_ID>", 1);
	}
	public void Action_RestoreButton()
	{
		Debug.Log("Restore Click");
		UFE.PlaySound(selectSound);
		PRIDALIN.PRIDALINInAppManager.Instance.RestorePurchases();
	}
	public void Action_CloseShopPanel()
	{
		Debug.Log("ShopCLose Click");
		UFE.PlaySound(selectSound);
		
		ShopPanelGO.SetActive(false);
        ScreenNumber =0;

		PRIDALINExitPopupInteraction.HomeViewStarted();
	}
	public void Action_SoundButton()
	{
		Debug.Log("Sound Click");
		// When turning sound off no click is played, and when turning it on the click is played
		// after SetSoundFX(true), so the sound effect setting is already on when the click plays.
		if(UFE.GetSoundFX())
		{
			Debug.Log("SFX Off");
			UFE.SetSoundFX(false);
			SoundButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = SoundButtonImg[1];
		}
		else
		{
			Debug.Log("SFX On");
			UFE.SetSoundFX(true);
			SoundButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = SoundButtonImg[0];
			UFE.PlaySound(selectSound);
		}
	}
	public void Action_MusicButton()
	{
		// The click is requested before the music setting changes, for both directions.
		UFE.PlaySound(selectSound);
		if(UFE.GetMusic())
		{
			Debug.Log("Music Off");
			UFE.SetMusic(false);
			MusicButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = MusicButtonImg[1];
		}
		else
		{
			Debug.Log("Music On");
			UFE.SetMusic(true);
			MusicButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = MusicButtonImg[0];
		}	
	}
	
	public void Action_AiEngineButton()
	{
		Debug.Log("AiEngine Click");
		if(UFE.isAiAddonInstalled)
		{
			UFE.PlaySound(selectSound);
			// Toggles between the two engines: RandomAI becomes FuzzyAI, and any other engine
			// becomes RandomAI.
			if(UFE.GetAIEngine() == AIEngine.RandomAI)
			{
				Debug.Log("Fuzzy");
				UFE.SetAIEngine(AIEngine.FuzzyAI);
				AiEngineButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = AiEngineButtonImg[1];
			}
			else
			{
				Debug.Log("Random");
				UFE.SetAIEngine(AIEngine.RandomAI);
				AiEngineButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = AiEngineButtonImg[0];
			}
		}
	}
	public void Action_DifficultyButton()
	{
		// Difficulty only cycles under FuzzyAI, in the order Easy to Normal to Hard and back to
		// Easy; the final else also catches any level other than Easy or Normal.
		if(UFE.GetAIEngine() == AIEngine.FuzzyAI)
		{
			UFE.PlaySound(selectSound);
			if(UFE.GetAIDifficulty().difficultyLevel == AIDifficultyLevel.Normal)
			{
				Debug.Log("Hard");
				UFE.SetAIDifficulty(AIDifficultyLevel.Hard);
				DifficultyButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = DifficultyButtonImg[2];
			}
			else if(UFE.GetAIDifficulty().difficultyLevel == AIDifficultyLevel.Easy)
			{
				Debug.Log("Normal");
				UFE.SetAIDifficulty(AIDifficultyLevel.Normal);
				DifficultyButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = DifficultyButtonImg[1];
			}
			else
			{
				Debug.Log("Easy");
				UFE.SetAIDifficulty(AIDifficultyLevel.Easy);
				DifficultyButtonGO.GetComponent<Renderer>().sharedMaterial.mainTexture = DifficultyButtonImg[0];
			}
		}
	}
	
	public void PurchaseSuccess(string id)
	{
		// Purchases of any other product id are ignored.
		if(id == "<PRODUCT_ID>")
		{
			PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(false);
			PRIDALIN.Ads.PRIDALINAdmanager.Instance.SetAdIsRemoved();
			// Disabling the collider keeps the remove-ads button from taking further clicks, and
			// the price text is swapped for the purchased text.
			RemoveAdsButtonGO.GetComponent<Collider>().enabled = false;
			PriceTextGO.SetActive(false);
			PurchasedTextGO.SetActive(true);
		}
	}

	void OnDisable()
	{
		// Unsubscribing here pairs with the subscriptions in OnEnable.
		PRIDALIN.PRIDALINLocalizationController.Instance.languageChanged -= TitleFun;
		PRIDALIN.PRIDALINInAppManager.Instance.onProductPurchasedSuccessfully -= PurchaseSuccess;
	}
}
/// <summary>
/// Per-clip animation settings, editable in the Inspector as a serializable class.
/// </summary>
[System.Serializable]
public class AnimationData
{
    public AnimationClip clip;
    public string clipName;
    public WrapMode wrapMode;
    public float speed = 1;
    /// <summary>
    /// Defaults are a speed of 1 and a transitionDuration of -1.
    /// </summary>
    public float transitionDuration = -1;
    /// <summary>
    /// HideInInspector keeps these public fields out of the Inspector, but they are still
    /// serialized.
    /// </summary>
    [HideInInspector] public int timesPlayed = 0;
    [HideInInspector] public float secondsPlayed = 0;
    [HideInInspector] public float length;
    [HideInInspector] public int stateHash;
}
