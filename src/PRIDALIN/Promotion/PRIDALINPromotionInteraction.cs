/*
 * Turns clicks on promotion screens into pop-up actions by raycasting from the assigned camera. A
 * press records the name of the object hit, and a release acts only when it hits an object with
 * that same name, so sliding off a button cancels it. Names are matched exactly, except
 * more-pop-up actions and language entries, which match by substring. Escape sends Close to the
 * camera's parent and closes the interstitial or double pop-up, chosen by the camera's name. The
 * component disables itself in Start and is switched on by PRIDALINPromotion.
 */
using UnityEngine;
using System;

namespace PRIDALIN.Promotion
{
	/// <summary>
	/// Disabled at Start; PRIDALINPromotion enables it only while promotional interaction is on.
	/// </summary>
	public class PRIDALINPromotionInteraction : PRIDALINSingleton<PRIDALINPromotionInteraction>
	{

		string LastHittedObjName;

		public Camera assignedCamera;
		/// <summary>
		/// Enforces a 2-second Escape cooldown. Escape at t=5 is handled, at t=6.5 it is ignored,
		/// and at t=7.1 it is handled again.
		/// </summary>
		private float lastTimeEscapeClicked;
		
	void Start ()
		{
			enabled = false;
		}
		
		public void PlayBtnSound ()
		{
			PRIDALINPromotionExtraConfig.Instance.PlayBtnClickSound ();
		}
		
		void Update ()
		{
			if (Input.GetMouseButtonUp (0)) {
				if (assignedCamera) {
					RaycastHit hit;
					// Rays reach 100 units from the camera.
					if (Physics.Raycast (assignedCamera.ScreenPointToRay (Input.mousePosition), out hit, 100)) {
						if (LastHittedObjName == hit.transform.name) {
							if (LastHittedObjName == "PRIDALINExit_No_Btn") {
								PlayBtnSound ();
								PRIDALINExitPopup.Instance.Close ();
							} else if (LastHittedObjName == "PRIDALINExit_Yes_Btn") {
								PlayBtnSound ();
								PRIDALINExitPopup.Instance.Close ();
								// The quit waits 0.5 seconds after the exit pop-up is closed.
								CallBackDelay.Instance.WaitAndCall (0.5f, () => {
									Debug.Log ("Application.Quit()");
									Application.Quit ();
								});
							} else if (LastHittedObjName == "PRIDALINStartAlert_No_Btn") {
								PlayBtnSound ();
								PRIDALINStartAlert.Instance.Close ();
							} else if (LastHittedObjName == "PRIDALINStartAlert_Yes_Btn") {
								PlayBtnSound ();
								PRIDALINStartAlert.Instance.Action ();
							} else if (LastHittedObjName == "PRIDALINImagePopup_CloseButton") {
								// The only matched button that plays no click sound.
								PRIDALINImagePopUp.Instance.Close ();
							} else if (LastHittedObjName == "PRIDALINImagePopup_ImageBG") {
								PlayBtnSound ();
								PRIDALINImagePopUp.Instance.Action ();
							} else if (LastHittedObjName == "MorePop_CloseButton") {
								PlayBtnSound ();
								PRIDALINMorePopUp.Instance.Close ();
							} else if (LastHittedObjName == "PRIDALINListAlert_CloseButton") {
								PlayBtnSound ();
								PRIDALINListAlert.Instance.Close ();
							} else if (LastHittedObjName.Contains ("MorePop_Action")) {
								PlayBtnSound ();
								PRIDALINMorePopUp.Instance.ProcessInteraction (LastHittedObjName);
							} else if (LastHittedObjName.Contains ("Language_")) {
								PlayBtnSound ();
								PRIDALINMultiLanguageMenu.Instance.ProcessInput (hit.transform);
							}
						}
					}
					// Cleared after each release while a camera is set, so the next action needs a
					// fresh press.
					LastHittedObjName = string.Empty;
				}
			} else {
				RaycastHit hit;
				if (Input.GetMouseButtonDown (0) && assignedCamera && Physics.Raycast (assignedCamera.ScreenPointToRay (Input.mousePosition), out hit, 100)) {
					LastHittedObjName = hit.transform.name;
				}
			}


		if (Input.GetKeyUp(KeyCode.Escape) && assignedCamera && Time.time - lastTimeEscapeClicked > 2f)
		{
			lastTimeEscapeClicked = Time.time;
		assignedCamera.transform.parent.SendMessage ("Close", SendMessageOptions.DontRequireReceiver);
		if (assignedCamera.name.Equals ("Camera_PRIDALINMore") && PRIDALINExitPopupInteraction.wasCallingExitPopup) {
			PRIDALINMorePopUp.callExitPopupUponExit = true;
		}
		if (assignedCamera.name.Equals ("PRIDALINInterstitial_Camera")) {
			PRIDALINInterstitialAd.Instance.ClosePRIDALINInterstitial ();
		} 
		else if (assignedCamera.name.Equals ("DoublePopupCamera")) {
			PRIDALINDoublePopup.Instance.Close ();
		}
		}
	}
		
	}

	
}
