/*
 * Fetches promotion records from a web service at startup and routes each record by its display
 * type and ad type. A record can go to the more-button texture rotation, the frame texture, one of
 * the pop-up singletons or the list alert, and the public methods then show the ad chosen for game
 * start, home screen and exit. Start launches AccessWebService, which posts the request and then
 * starts loading scene 1 after one second, whether or not the response has arrived. Images come
 * from a local cache file when a usable one exists and are downloaded and saved otherwise.
 * MoreBtnTextures is static, so decoded textures outlive this component, and a coroutine cycles
 * them on one shared material. EnablePromotionalInteraction and DisablePromotionInteraction move
 * input between the promotion raycast handler and InputX.
 */
namespace PRIDALIN.Promotion
{
	using UnityEngine;
	using System.Collections;
	using System.IO;
	using System.Collections.Generic;

	public class PRIDALINPromotion : MonoBehaviour
	{
		/// <summary>
		/// Invoked right after a first texture is assigned to the shared material, both on the
		/// cache path and the download path.
		/// </summary>
		public delegate void OnLoadedMoreButtonTextures ();
		public OnLoadedMoreButtonTextures onLoadedMoreButtonTextures;

		/// <summary>
		/// Created once in Awake with the "Unlit/Transparent" shader and shared by every renderer
		/// passed to SetMoreBtnRenderer.
		/// </summary>
		Material m_MoreBtnMat;

		/// <summary>
		/// Shared across instances, so a second PRIDALINPromotion reuses textures already decoded
		/// and its Awake can assign them immediately.
		/// </summary>
		static List<Texture2D> MoreBtnTextures = new List<Texture2D> ();
		/// <summary>
		/// Index of the next texture to show; it wraps back to 0 at the end of the list.
		/// </summary>
		int m_MoreBtnTextureIndex;
		/// <summary>
		/// Assigns the shared material rather than a copy, so the texture swaps made by the
		/// animation appear on this renderer. If called before Awake, it assigns null.
		/// </summary>
		public void SetMoreBtnRenderer (Renderer moreBtn)
		{
			moreBtn.sharedMaterial = m_MoreBtnMat;
		}

		/// <summary>
		/// With 3 textures the shown index runs 0, 1, 2, 0, … one step every 3 seconds. While the
		/// material or the list is missing, the loop keeps waiting instead of ending.
		/// </summary>
		IEnumerator MoreBtnTextureAnimation ()
		{
			while (true) {
				if (m_MoreBtnMat && MoreBtnTextures.Count > 0) {
					m_MoreBtnMat.mainTexture = MoreBtnTextures [m_MoreBtnTextureIndex];
					m_MoreBtnTextureIndex++;
					if (m_MoreBtnTextureIndex == MoreBtnTextures.Count) {
						m_MoreBtnTextureIndex = 0;
					}
				}
				yield return new WaitForSeconds (3.0f);
			}
		}

		/// <summary>
		/// Tries the cached file first. A decode 2 pixels wide or less counts as unusable, is
		/// destroyed, and the code falls through to a fresh download.
		/// </summary>
		void AddToMoreBtn (PRIDALINPromotionElement element)
		{
			if (PRIDALINPromotionElement.Exist (element.Url)) {

				Debug.Log ("Web service url : " + element.Url);
				byte[] FileData = File.ReadAllBytes (PRIDALINPromotionElement.GetFileName (element.Url));
				Texture2D DecodedTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
				DecodedTexture.LoadImage (FileData);
				if (DecodedTexture.width > 2) {
					MoreBtnTextures.Add (DecodedTexture);
					FileData = null;
					System.GC.Collect ();
					if (onLoadedMoreButtonTextures == null) {
						// Always shows the first texture in the list, not the one just added. The
						// return then skips the download.
						m_MoreBtnMat.mainTexture = MoreBtnTextures [0];
						Debug.LogError ("No Listener is Added for OnLoadedMoreButtonTextures.");
					} else {
						m_MoreBtnMat.mainTexture = MoreBtnTextures [0];
						onLoadedMoreButtonTextures ();
					}
					return;
				} else {
					FileData = null;
					Destroy (DecodedTexture);
					Resources.UnloadUnusedAssets ();
					System.GC.Collect ();
				}
			}


			// Download path: responses of 10 bytes or fewer are ignored, and accepted images are
			// written to the cache through SaveImage before being added.
			PRIDALINHttpClient httpClient = new PRIDALINHttpClient (element.Url);
			httpClient.GetResponse (delegate(WWW www, bool success) {
				
				if (success && www.bytes.Length > 10) {
				
					Texture2D t = new Texture2D (1, 1, TextureFormat.ARGB32, false);
					www.LoadImageIntoTexture (t);
					PRIDALINPromotionElement.SaveImage (element.Url, t);
					MoreBtnTextures.Add (t);
				}
				www.Dispose ();
				// Runs even when the download failed, once any texture was added.
				if (MoreBtnTextures.Count == 0) {
					return;
				}
				if (onLoadedMoreButtonTextures == null) {
					m_MoreBtnMat.mainTexture = MoreBtnTextures [0];
					Debug.LogError ("No Listener is Added for OnLoadedMoreButtonTextures.");
				} else {
					m_MoreBtnMat.mainTexture = MoreBtnTextures [0];
					onLoadedMoreButtonTextures ();
				}
			});

		}

		/// <summary>
		/// frameTexture is static and overwritten by each display type "-1" record, so the last
		/// download to finish is the one kept.
		/// </summary>
		void AddToFrame (PRIDALINPromotionElement element)
		{
			PRIDALINHttpClient httpClient = new PRIDALINHttpClient (element.Url);
			httpClient.GetResponse (delegate(WWW www, bool success) {
				if (success && www.bytes.Length > 10) {
					frameTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
					www.LoadImageIntoTexture (frameTexture);
				}
				www.Dispose ();
			});
		}
		/// <summary>
		/// Sum of response byte counts added by AccessWebService on each successful call.
		/// </summary>
		public float TotalDownloaded;
		public void AddDownloadedSize (float size)
		{

			TotalDownloaded += size;
		}

		/// <summary>
		/// IOS is 1, so the implicit values are GooglePlay 2, Amazon 3, Chinese 4 and Korean 5.
		/// </summary>
		public enum StoreID
		{
			IOS = 1,
			GooglePlay,
			Amazon,
			Chinese,
			Korean,
		}

		/// <summary>
		/// The local URL replaces this one only when PRIDALINAdMobConstants.isPRIDALINStoreInstalled
		/// is true.
		/// </summary>
		public string webServiceURL = "http://www.promo-service.example/PromoService.asmx";
		string webServiceLocalURL = "http://192.168.10.11:8989/PromoService.asmx";
		public string GetIOSVersion ()
		{
			return "N/A";
		}
		/// <summary>
		/// The first assignment is overwritten, so this returns 2 (GooglePlay).
		/// </summary>
		public int GetStoreID ()
		{
			int storeId = (int)StoreID.IOS;
			storeId = (int)StoreID.GooglePlay;
			return storeId;
		}


		/// <summary>
		/// Set in Awake, so the most recently awakened instance is the one referenced.
		/// </summary>
		public static PRIDALINPromotion Instance;
		/// <summary>
		/// Every record that parses without an exception is appended here, whatever its types.
		/// </summary>
		public List<PRIDALINPromotionElement> ListOfPromotionElements = new List<PRIDALINPromotionElement> ();

		/// <summary>
		/// Collects records of ad type "4". ProcessData hands the list to PRIDALINListAlert after
		/// the parse loop.
		/// </summary>
		List<PRIDALINPromotionElement> ListAlertElements = new List<PRIDALINPromotionElement> ();

		MonoBehaviour displayTypeOneObject;
		MonoBehaviour displayTypeTwoObject;

		/// <summary>
		/// The element is listed before its logo is ready, and downloads finish asynchronously. The
		/// list alert can therefore receive elements whose ImageLogo_Texture is set later.
		/// Otherwise this uses the same cache-then-download rule as AddToMoreBtn.
		/// </summary>
		void AddToListOfAlerts (PRIDALINPromotionElement element)
		{
			ListAlertElements.Add (element);
			if (PRIDALINPromotionElement.Exist (element.ImageLogoURL)) {
				byte[] FileData = File.ReadAllBytes (PRIDALINPromotionElement.GetFileName (element.ImageLogoURL));
				Texture2D DecodedTexture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
				DecodedTexture.LoadImage (FileData);
				if (DecodedTexture.width > 2) {
					element.ImageLogo_Texture = DecodedTexture;
					FileData = null;
					System.GC.Collect ();
					return;
				} else {
					FileData = null;
					Destroy (DecodedTexture);
					Resources.UnloadUnusedAssets ();
					System.GC.Collect ();
				}
			}



			PRIDALINHttpClient httpClient = new PRIDALINHttpClient (element.ImageLogoURL);
			httpClient.GetResponse (delegate(WWW www, bool success) {
				if (success && www.bytes.Length > 10) {
					Texture2D t = new Texture2D (1, 1, TextureFormat.ARGB32, false);
					www.LoadImageIntoTexture (t);
					PRIDALINPromotionElement.SaveImage (element.ImageLogoURL, t);
					element.ImageLogo_Texture = t;
				}
				www.Dispose ();
				ShowMoreIfUCan ();
			});
		}

		static void ShowMoreIfUCan ()
		{
		}


		/// <summary>
		/// The request carries PackageID, DeviceType, StoreID and DeviceToken, XML-encoded, for the
		/// GetAllPackageDetailByPackageIDAndInsertToken operation.
		/// </summary>
		IEnumerator AccessWebService (float delay)
		{
			
			if (delay > 0) {
				yield return new WaitForSeconds (delay);
			}

			PRIDALINRequestBuilder request = new PRIDALINRequestBuilder (PRIDALINRequestBuilder.Format.XML, "GetAllPackageDetailByPackageIDAndInsertToken");
			request.AddData ("PackageID", PRIDALINPromotionContants.bundleID);
			int platform = 0;
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				platform = (int)PRIDALINDeviceType.IOS;
			}
			else if (Application.platform == RuntimePlatform.Android) {
				platform = (int)PRIDALINDeviceType.Android;
			}
			else if (Application.platform == RuntimePlatform.WP8Player) {
				platform = (int)PRIDALINDeviceType.Blackberry;
			}

			platform =0;
			request.AddData ("DeviceType", platform.ToString ());



			int storeId = (int)StoreID.IOS;
			storeId = GetStoreID ();
			request.AddData ("StoreID", storeId.ToString ());

			string deviceToken = " ";
			deviceToken = "token";
			request.AddData ("DeviceToken", deviceToken);



			// The local endpoint replaces the public one when
			// PRIDALINAdMobConstants.isPRIDALINStoreInstalled is true.
			string finalWebserviceurl = webServiceURL;
			if (PRIDALINAdMobConstants.isPRIDALINStoreInstalled) {
				finalWebserviceurl = webServiceLocalURL;
				Debug.Log ("**** Accessing local webservice ****");
			}

			PRIDALINHttpClient client = new PRIDALINHttpClient (finalWebserviceurl);
			// The encoded body is attached before GetResponse registers the completion callback.
			client.SendData (request.EncodeToBytes ());
			// On failure nothing is parsed, so no promotion state changes. On success the byte
			// count is recorded before parsing.
			client.GetResponse (delegate(WWW www, bool success) {
				bool isError = false;
				if (success) {
					AddDownloadedSize(www.bytes.Length);
					ProcessData (www.text);
				}
				else {
					isError = true;
				}
				www.Dispose ();
				www = null;
				client = null;
				System.GC.Collect ();
			});
		

			// Started right after the request, not from the callback, so the level load does not
			// wait for the service.
			StartCoroutine (LoadGameLevel ());
		}

		IEnumerator LoadGameLevel ()
		{
			yield return new WaitForSeconds (1.0f);
			
			Application.LoadLevel (1);
			Debug.Log ("Loading complete");
		}
		/// <summary>
		/// Expects a JSON array of objects. A row that throws is skipped by the inner catch, but
		/// the rows before it keep their effects. A top level that is not an array lands in the
		/// outer catch, and the list alert is then never assigned. The display type and ad type
		/// checks are independent: a row with DisplayType "0" and AdsType "4" goes both to the more
		/// button and to the alert list.
		/// </summary>
		void ProcessData (string data)
		{
			if (Debug.isDebugBuild) {
				Debug.Log (data);
			}

			try {
			
				List<object> jsonObject = (List<object>)ANMiniJSON.Json.Deserialize (data);
			
				for (int i = 0; i < jsonObject.Count; ++i) {
					Dictionary<string,object> row = (Dictionary<string,object>)jsonObject [i];
				
					try {
						PRIDALINPromotionElement promotionElement = new PRIDALINPromotionElement (row);
				
						// Display type "-1" feeds the frame and "0" feeds the more button. Ad
						// types "2", "1", "3" and "4" select image pop-up, start alert, more
						// pop-up and list alert.
						if (promotionElement.DisplayType == "-1") {
							AddToFrame (promotionElement);
						} else if (promotionElement.DisplayType == "0") {
							AddToMoreBtn (promotionElement);
						}
						if (promotionElement.AdsType == "2") {
							PRIDALINImagePopUp.Instance.currentElement = promotionElement;
							if (promotionElement.DisplayType == "1") {
								displayTypeOneObject = PRIDALINImagePopUp.Instance;
							}
							else if (promotionElement.DisplayType == "2") {
								displayTypeTwoObject =  PRIDALINImagePopUp.Instance;
							}
						}
						else
							if (promotionElement.AdsType == "1") {
								PRIDALINStartAlert.Instance.AssignedElement = promotionElement;
								if (promotionElement.DisplayType == "1") {
									displayTypeOneObject = PRIDALINStartAlert.Instance;
								}
								else if (promotionElement.DisplayType == "2") {
									displayTypeTwoObject =  PRIDALINStartAlert.Instance;
								}
							}
							else
								if (promotionElement.AdsType == "3") {
									if (promotionElement.DisplayType == "1") {
										displayTypeOneObject = PRIDALINMorePopUp.Instance;
									}
									else if (promotionElement.DisplayType == "2") {
										displayTypeTwoObject = PRIDALINMorePopUp.Instance;
									}
									ShowMoreIfUCan ();
								}
								else
									if (promotionElement.AdsType == "4") {
										AddToListOfAlerts (promotionElement);
									}
						// Reached only if nothing above threw for this row.
						WebData.instance.Add (promotionElement);
						ListOfPromotionElements.Add (promotionElement);
					} catch (System.Exception) {
					}
				}
				PRIDALINListAlert.Instance.Assign (ListAlertElements);
			} catch {
			}
		}

		/// <summary>
		/// Resets the start alert and image pop-up, adds the interaction component and creates the
		/// shared material once. When textures were decoded by an earlier instance, the listener is
		/// invoked before the texture is assigned, the reverse of the download paths. Listeners
		/// attached after Awake miss this call.
		/// </summary>
		void Awake ()
		{
			Instance = this;

			PRIDALINStartAlert.Instance.Empty ();
			PRIDALINImagePopUp.Instance.Empty ();

			pridalinPromotionInteraction = gameObject.AddComponent<PRIDALINPromotionInteraction> ();

			if (m_MoreBtnMat == null) {
				m_MoreBtnMat = new Material (Shader.Find ("Unlit/Transparent"));
			}

			if (MoreBtnTextures.Count > 0) {
				if (onLoadedMoreButtonTextures == null) {
					Debug.LogError ("No Listener is Added for OnLoadedMoreButtonTextures.");
				} else {
					onLoadedMoreButtonTextures ();
				}
				m_MoreBtnMat.mainTexture = MoreBtnTextures [0];
			}

			// The animation runs for the lifetime of this object.
			StartCoroutine (MoreBtnTextureAnimation ());
		}

		public bool CanShowMoreBtn ()
		{
			return MoreBtnTextures.Count > 0;
				
		}

		/// <summary>
		/// Relies on loaderScaler and loadingText being assigned. A zero X scale shows the loader
		/// bar empty.
		/// </summary>
		void Start ()
		{
			loaderScaler.localScale = new Vector3 (0.0f, 1.0f, 1.0f);
			loadingText.text = PRIDALINLocalizationExtended.TranslateIfAvailable ("Loading") + "...";

			PRIDALINAndroidProcedures.Instance.SetUpPauseOnCall ();
			PRIDALINInAppManager.Instance.Init ();

			StartCoroutine (AccessWebService (0));


			PRIDALINHandling.MakeChildOfPRIDALIN (transform);
		}

		/// <summary>
		/// Chooses by WebData.gameStartAdType and casts OtherAds["START"] to the data type that
		/// pop-up takes. The value 4 is compared literally and selects the double pop-up. Alert,
		/// image and double pop-ups hide the banner; the more pop-up leaves it.
		/// </summary>
		public void AtGameStart ()
		{
			
			int adType = WebData.instance.gameStartAdType;

			if (adType == (int)PRIDALINDisplayType.AlertPopup) {
				AlertData data = (AlertData)WebData.instance.OtherAds ["START"];
				PRIDALINStartAlert.Instance.Show (data);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == (int)PRIDALINDisplayType.ImagePopup) {
				ImagePopUpData data = (ImagePopUpData)WebData.instance.OtherAds ["START"];
				PRIDALINImagePopUp.Instance.Show (data);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == 4)
			{
				DoublePopupData data = (DoublePopupData)WebData.instance.OtherAds["START"];
				PRIDALINDoublePopup.Instance.Show(data);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == (int)PRIDALINDisplayType.MorePopup) {
				PRIDALINMorePopUp.Instance.Show ();
			}


		}

		/// <summary>
		/// Same dispatch on homeAdType with the "HOME" entry. Any other type falls back to the
		/// game-start ad.
		/// </summary>
		public void AtHomeScreen ()
		{
			int adType = WebData.instance.homeAdType;
			if (adType == (int)PRIDALINDisplayType.AlertPopup) {
				AlertData data = (AlertData)WebData.instance.OtherAds ["HOME"];
				PRIDALINStartAlert.Instance.Show (data);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == (int)PRIDALINDisplayType.ImagePopup) {
				ImagePopUpData data = (ImagePopUpData)WebData.instance.OtherAds ["HOME"];
				PRIDALINImagePopUp.Instance.Show (data);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == 4)
			{
				DoublePopupData data = (DoublePopupData)WebData.instance.OtherAds["HOME"];
				PRIDALINDoublePopup.Instance.Show(data);	
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == (int)PRIDALINDisplayType.MorePopup) {
				PRIDALINMorePopUp.Instance.Show ();
			}
			else {
				AtGameStart();
			}
		}


		/// <summary>
		/// Same dispatch on exitAdType with the "EXIT" entry, but with no fallback: other types
		/// show nothing.
		/// </summary>
		public void AtGameExit ()
		{
			
			int adType = WebData.instance.exitAdType;
			if (adType == (int)PRIDALINDisplayType.AlertPopup) {
				AlertData data = (AlertData)WebData.instance.OtherAds ["EXIT"];
				PRIDALINStartAlert.Instance.Show (data);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == (int)PRIDALINDisplayType.ImagePopup) {
				ImagePopUpData data = (ImagePopUpData)WebData.instance.OtherAds ["EXIT"];
				PRIDALINImagePopUp.Instance.Show (data);
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
				
			}
			else if (adType == 4)
			{
				DoublePopupData data = (DoublePopupData)WebData.instance.OtherAds["EXIT"];
				PRIDALINDoublePopup.Instance.Show(data);	
				PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd ();
			}
			else if (adType == (int)PRIDALINDisplayType.MorePopup) {
				PRIDALINMorePopUp.Instance.Show ();
			}
		}

		private PRIDALINPromotionInteraction pridalinPromotionInteraction;

		public void ShowMorePopup ()
		{
			PRIDALINMorePopUp.Instance.Show ();
		}
		public void ShowLanguageSelection ()
		{
		
			PRIDALINMultiLanguageMenu.Instance.Show ();
		}

		/// <summary>
		/// Starts true, so promotion input stays off until EnablePromotionalInteraction is called.
		/// </summary>
		bool isPromotionalInputDisabled = true;

		public bool IsPromotionalInputDisabled {
			get {
			
				return isPromotionalInputDisabled;
			}
		}

		/// <summary>
		/// Returns packageID unchanged.
		/// </summary>
		public string ProcessLink (string packageID)
		{
			string bid = "";
			bid = packageID;
			return bid;

		}

		/// <summary>
		/// Created on enable and destroyed on disable, so it exists only while promotional
		/// interaction is on.
		/// </summary>
		GameObject PRIDALINPromotionFlag;

		static bool lastInputStatus;

		/// <summary>
		/// Does nothing if interaction is already on. Otherwise it gives the raycast handler its
		/// camera, enables it, turns InputX off, replaces the flag object and notifies listeners
		/// with true.
		/// </summary>
		public void EnablePromotionalInteraction (Camera AssignedCamera)
		{
			if (isPromotionalInputDisabled) {
				isPromotionalInputDisabled = false;
			
				pridalinPromotionInteraction.assignedCamera = AssignedCamera;
				pridalinPromotionInteraction.enabled = !isPromotionalInputDisabled;
				InputX.enabled = false;
				if (PRIDALINPromotionFlag) {
					Destroy (PRIDALINPromotionFlag);
				}
				PRIDALINPromotionFlag = new GameObject ("PRIDALINPromotionFlag");
			
				if (onPromotionInteractionChanged != null) {
					onPromotionInteractionChanged (true);
				}

			}
		}
		public delegate void OnPromotionInteractionChanged (bool isEnabled);
		public OnPromotionInteractionChanged onPromotionInteractionChanged;



		/// <summary>
		/// Does nothing if interaction is already off. Otherwise it disables the raycast handler,
		/// turns InputX back on, destroys the flag and notifies listeners with false.
		/// </summary>
		public void DisablePromotionInteraction ()
		{

			if (!isPromotionalInputDisabled) {
			
				isPromotionalInputDisabled = true;

				pridalinPromotionInteraction.enabled = !isPromotionalInputDisabled;
				InputX.enabled = true;
			
				if (PRIDALINPromotionFlag) {
					Destroy (PRIDALINPromotionFlag);
				}

				if (onPromotionInteractionChanged != null) {
					onPromotionInteractionChanged (false);
				}
			}

		}


		static Texture2D frameTexture;

		public Transform loaderScaler;
		public TextMesh loadingText;
		static PRIDALINHttpClient.OnResponseResponse ld;


	}
}
