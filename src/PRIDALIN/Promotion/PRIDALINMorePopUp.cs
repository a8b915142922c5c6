/*
 * Runs a full-screen panel of more-game entries. Show checks that promotion input is free, clones
 * one row per group of Columns entries from a template, and fills each slot from WebData's
 * more-game list. It then starts a cross-fading top banner and slides the panel in. While open,
 * Update turns vertical drags into a springy scroll target that ContentParent eases toward, and
 * LateUpdate hides rows pushed above the view. Taps arrive in ProcessInteraction as object names;
 * slot names carry the store link after a '$'. Close slides the panel out, deactivates it, fires
 * onPRIDALINPopUpScreenClosed and restores ads, while canInteract blocks taps during both
 * animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


namespace PRIDALIN.Promotion
{
    public class PRIDALINMorePopUp : MonoBehaviour
    {
        /// <summary>
        /// Base text size that CreateScroll copies into newMaxMessageSize, scaled down on narrow
        /// portrait screens.
        /// </summary>
        public float MaxMessageSize;

        /// <summary>
        /// Reciprocals of the screen size, set in Init, so Update can turn pixel positions into 0–1
        /// screen fractions; they stay -1 until Init runs.
        /// </summary>
        private float ScreenWidthInverse = -1, ScreenHeightInverse = -1;
        public TextMesh Message;
        public Transform TheBanner, TheContentParent, BlueBanner;

        /// <summary>
        /// When true, the next deactivation opens the exit popup once; SetActive(false) then clears
        /// it.
        /// </summary>
        public static bool callExitPopupUponExit;

        /// <summary>
        /// Row clones made by CreateScroll; LateUpdate toggles their visibility and AnimateToOpen
        /// animates them in.
        /// </summary>
        List<GameObject> HorizontalElementsCreated = new List<GameObject>();

        /// <summary>
        /// Single live popup, assigned in Start; any later copy destroys itself.
        /// </summary>
        public static PRIDALINMorePopUp Instance;
        private Camera ThisCamera;

        private Transform ContentParent, CommonParent;

        /// <summary>
        /// Pointer position from the previous frame, as a screen fraction; each held frame the
        /// difference from it is the drag amount.
        /// </summary>
        private Vector2 StartMousePos;
        /// <summary>
        /// Local position that ContentParent eases toward in Update; drags change only its y.
        /// </summary>
        private Vector3 TargetOfScroll;
        /// <summary>
        /// Set on release and cleared while the button is held; when set, Update pulls
        /// TargetOfScroll back inside the scroll limits.
        /// </summary>
        private bool ValidateScroll;

        private float ScrollSpeed = 10.0f;
        /// <summary>
        /// maxScroll is the lowest allowed target y (list at its top) and minScroll the highest;
        /// Show recomputes minScroll from the row count and may move maxScroll.
        /// </summary>
        public float minScroll = 50.0f, maxScroll = 1.848677f;

        /// <summary>
        /// Vertical spacing between rows; negative, so each row sits 1.429924 units below the one
        /// before it.
        /// </summary>
        private float Step = -1.429924f;

        /// <summary>
        /// One entry per slot, in row order with Columns slots per row, so slot i shows more-game
        /// element i.
        /// </summary>
        private PopupIconElements[] popIconElements;
        /// <summary>
        /// Slots per row; PRIDALINMorePopup_Setup sets 2 for portrait or 3 for landscape, and
        /// CreateScroll and Show read it to size the grid.
        /// </summary>
        public static int Columns = 2;

        public TextMesh PopUpTitle;

        private GameObject HorizontalElementsPrefab;

        /// <summary>
        /// Index of the banner on screen, kept across openings; AnimateBannerElements wraps it by
        /// the banner count and the banner tap reads it.
        /// </summary>
        private int BannerCounter = 0;

        /// <summary>
        /// Shared material of the top banner, found on first use; its _From, _Target and _Factor
        /// properties drive the cross-fade.
        /// </summary>
        private Material MorePopup_UpperBanner;

        public OnPRIDALINPopUpScreenClosed onPRIDALINPopUpScreenClosed;

        public List<PRIDALINPromotionElement> BannerElements = new List<PRIDALINPromotionElement>();
        public List<PRIDALINPromotionElement> ItemElements = new List<PRIDALINPromotionElement>();

        void OnDrawGizmos()
        {
        }

        /// <summary>
        /// Wraps gameObject.SetActive. On hide it also turns off promotion input, opens the exit
        /// popup if requested, and resets both exit-popup flags so a later close won't reopen it.
        /// </summary>
        void SetActive(bool active)
        {
            if (!active)
            {
                PRIDALINPromotion.Instance.DisablePromotionInteraction();
                if (callExitPopupUponExit)
                {
                    PRIDALINExitPopup.Instance.Show();
                }

                callExitPopupUponExit = false;
                PRIDALINExitPopupInteraction.wasCallingExitPopup = false;
            }
            gameObject.SetActive(active);
        }

        /// <summary>
        /// Caches screen reciprocals and the child camera and parents, and seeds the scroll target
        /// with the current content position; Start calls it before any drag is read.
        /// </summary>
        void Init()
        {
            ScreenWidthInverse = 1 / (float)Screen.width;
            ScreenHeightInverse = 1 / (float)Screen.height;

            ThisCamera = transform.FindChild("Camera_PRIDALINMore").GetComponent<Camera>();

            CommonParent = transform.FindChild("CommonParent");

            ContentParent = CommonParent.FindChild("ContentParent");

            TargetOfScroll = ContentParent.localPosition;
            if (Screen.width < Screen.height)
            {
                float ScreenAspectRatio = (Screen.width / (float)Screen.height);

                // Shifts the camera by a linear function of aspect ratio: at 9:16 (0.5625) the
                // offset is 4.41 - 5.88 = -1.47, moving it down; at 0.75 it is 0.
                float extraOffset = 7.84f * ScreenAspectRatio - 5.88f;
                ThisCamera.transform.Translate(Vector3.up * extraOffset);
            }
        }

        /// <summary>
        /// Runs after Update has moved the content, so visibility matches this frame's scroll
        /// position.
        /// </summary>
        void LateUpdate()
        {
            for (int i = 0; i < HorizontalElementsCreated.Count; i++)
            {
                Transform m_obj = HorizontalElementsCreated[i].transform;

                // Rows whose origin, in CommonParent space, rises above y 4.051347 are deactivated
                // and turned back on once they scroll back below it.
                if (CommonParent.InverseTransformPoint(m_obj.position).y > 4.051347f)
                {
                    if (HorizontalElementsCreated[i].activeInHierarchy)
                    {
                        HorizontalElementsCreated[i].SetActive(false);
                    }
                }
                else
                {
                    if (!HorizontalElementsCreated[i].activeInHierarchy)
                    {
                        HorizontalElementsCreated[i].SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Drag scrolling: each held frame adds the vertical pointer movement, as a screen
        /// fraction, times ScrollSpeed, so dragging the full screen height moves the target 10
        /// units.
        /// </summary>
        void Update()
        {
            // On the release frame GetMouseButton is false, so the clamp below runs in that same
            // frame.
            if (Input.GetMouseButtonUp(0))
            {
                ValidateScroll = true;
            }
            else
                if (Input.GetMouseButtonDown(0))
                {
                    StartMousePos = Input.mousePosition;
                    StartMousePos.x *= ScreenWidthInverse;
                    StartMousePos.y *= ScreenHeightInverse;
                }

            if (Input.GetMouseButton(0))
            {
                ValidateScroll = false;
                Vector2 MousePos = Input.mousePosition;

                MousePos.x *= ScreenWidthInverse;
                MousePos.y *= ScreenHeightInverse;

                float diff = MousePos.y - StartMousePos.y;
                StartMousePos = MousePos;

                float SpeedPercent = 1;

                // Past either limit the drag is damped by 1/(1 + 3·overshoot): 0.5 units beyond
                // gives 1/(1 + 1.5) = 0.4 of the normal speed.
                if (TargetOfScroll.y < maxScroll)
                {
                    SpeedPercent = 1 / (1 + Mathf.Abs(TargetOfScroll.y - maxScroll) * 3);
                }
                else
                    if (TargetOfScroll.y > minScroll)
                    {
                        SpeedPercent = 1 / (1 + Mathf.Abs(TargetOfScroll.y - minScroll) * 3);
                    }

                TargetOfScroll.y += diff * ScrollSpeed * SpeedPercent;
            }

            // After release the target snaps back inside [maxScroll, minScroll]; the Lerp below
            // turns that snap into a smooth glide.
            if (ValidateScroll)
            {
                if (TargetOfScroll.y < maxScroll)
                {
                    TargetOfScroll.y = maxScroll;
                }
                else
                    if (TargetOfScroll.y > minScroll)
                    {
                        TargetOfScroll.y = minScroll;
                    }
            }

            // Moves a fraction deltaTime·10 of the remaining distance each frame, so motion eases
            // out and depends on frame time.
            ContentParent.localPosition = Vector3.Lerp(ContentParent.localPosition,
                TargetOfScroll, Time.deltaTime * 10);
        }

        /// <summary>
        /// Text size limit computed by CreateScroll for the current screen shape.
        /// </summary>
        public float newMaxMessageSize { get; private set; }

        /// <summary>
        /// Makes sure at least number rows exist, cloning the HorizontalElements template under
        /// ContentParent. It returns early when enough rows already exist, keeping the current
        /// popIconElements. Otherwise it destroys the old rows and rebuilds both the rows and the
        /// slot array.
        /// </summary>
        private void CreateScroll(int number)
        {
            float LocalStep = Step;

            newMaxMessageSize = MaxMessageSize;

            if (Screen.width < Screen.height && ScreenX.aspectRatio < 0.75f)
            {
                // Scales the limit by aspect / 0.75, e.g. at 0.5625 the size becomes
                // MaxMessageSize · 0.75.
                newMaxMessageSize = (MaxMessageSize * ScreenX.aspectRatio) / 0.75f;
            }

            // newMaxMessageSize is set above this return, so it refreshes even when rows are
            // reused.
            if (HorizontalElementsCreated.Count >= number)
            {
                return;
            }

            popIconElements = null;

            System.GC.Collect();

            // Sized from the current Columns, so every row contributes exactly Columns slots.
            popIconElements = new PopupIconElements[number * Columns];

            for (int i = 0; i < HorizontalElementsCreated.Count; i++)
            {
                GameObject.Destroy(HorizontalElementsCreated[i]);
            }
            HorizontalElementsCreated.Clear();

            // The template is found once and cached; it stays in the scene, inactive, after the
            // first build.
            if (!HorizontalElementsPrefab)
            {
                HorizontalElementsPrefab = transform.FindChild("CommonParent")
                    .FindChild("ContentParent").
                    FindChild("HorizontalElements").gameObject;
            }

            int counter = 0;
            for (int i = 0; i < number; i++)
            {
                GameObject m_obj;
                m_obj = (GameObject)GameObject.Instantiate(HorizontalElementsPrefab);
                // Clones share the template's parent, ContentParent, so moving ContentParent
                // scrolls them all.
                m_obj.transform.parent = HorizontalElementsPrefab.transform.parent;
                m_obj.transform.localScale = HorizontalElementsPrefab.transform.localScale;
                m_obj.name = HorizontalElementsPrefab.name + "_" + i;

                // Row i sits i steps below the template; with Step -1.429924, row 3 is 4.29 units
                // lower.
                m_obj.transform.localPosition = HorizontalElementsPrefab.transform.localPosition + Vector3.up * LocalStep * i;
                m_obj.SetActive(true);

                HorizontalElementsCreated.Add(m_obj);

                for (int j = 0; j < Columns; j++)
                {
                    // Each row needs children Content_1 through Content_<Columns>; each one
                    // becomes the next slot in order.
                    Transform ntransform = m_obj.transform.FindChild("Content_" + (j + 1));
                    popIconElements[counter] = new PopupIconElements(ntransform);
                    counter++;
                }
            }
            // Hides the template itself so only the numbered clones show.
            HorizontalElementsPrefab.SetActive(false);
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Keeps one instance across scene loads. It then initialises and starts hidden, which also
        /// runs SetActive's close-time steps, before joining the PRIDALIN hierarchy.
        /// </summary>
        void Start()
        {
            if (Instance == null)
            {
                Debug.Log("Assigning");
                Instance = this;
            }
            else
                if (Instance != this)
                {
                    Destroy(gameObject);
                    return;
                }

            DontDestroyOnLoad(gameObject);

            Init();

            SetActive(false);

            PRIDALIN.PRIDALINHandling.MakeChildOfPRIDALIN(transform);
        }

        /// <summary>
        /// Loops while the panel is active, showing each banner for 4 seconds and cross-fading over
        /// 1 second from the previous texture to the next. On the first pass _From is empty, so
        /// both slots get the current texture and there is no fade.
        /// </summary>
        IEnumerator AnimateBannerElements()
        {
            MoreBannerElement[] BannerElements = WebData.instance.moreButtonData.moreBannerElements.ToArray();

            if (MorePopup_UpperBanner == null)
            {
                MorePopup_UpperBanner = transform.FindChild("CommonParent").
                    FindChild("MorePop_Action_UpperBanner").
                    GetComponent<Renderer>().sharedMaterial;
            }

            // With no banner elements the loop never runs, so the material is left unchanged.
            while (gameObject.activeInHierarchy && BannerElements.Length > 0)
            {
                MorePopup_UpperBanner.SetFloat("_Factor", 0);

                if (MorePopup_UpperBanner.GetTexture("_From") == null)
                {
                    MorePopup_UpperBanner.SetTexture("_From", BannerElements[BannerCounter].texture);
                    MorePopup_UpperBanner.SetTexture("_Target", BannerElements[BannerCounter].texture);
                }
                else
                {
                    Texture2D LastTexture = (Texture2D)MorePopup_UpperBanner.GetTexture("_Target");
                    MorePopup_UpperBanner.SetTexture("_From", LastTexture);
                    MorePopup_UpperBanner.SetTexture("_Target", BannerElements[BannerCounter].texture);
                    float timeStarted = Time.time;

                    // _Factor tracks seconds since the fade began, going from 0 to just under 1,
                    // and updates once per frame.
                    for (float diff = 0; diff < 1; diff = Time.time - timeStarted)
                    {
                        MorePopup_UpperBanner.SetFloat("_Factor", diff);
                        yield return new WaitForEndOfFrame();
                    }
                }

                yield return new WaitForSeconds(4);

                BannerCounter++;
                // Wraps the index, e.g. with 3 banners it cycles 0, 1, 2, 0.
                BannerCounter %= BannerElements.Length;
            }
        }

        private void ShowInWebView(PRIDALINPromotionElement element)
        {
            string Url = element.Url;
            System.GC.Collect();
        }

        /// <summary>
        /// Turns ads off every half second for as long as the coroutine runs.
        /// </summary>
        IEnumerator HideAdsInLoop()
        {
            while (true)
            {
                PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(false);
                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// Opens the panel and returns true only when promotion input is reported disabled and the
        /// more-game list has at least one entry; otherwise it changes nothing and returns false.
        /// </summary>
        public bool Show()
        {
            if (PRIDALINPromotion.Instance.IsPromotionalInputDisabled)
            {
                MoreElement[] NewElementsInList = WebData.instance.moreButtonData.moreElements.ToArray();

                if (NewElementsInList.Length > 0)
                {
                    bool isthereAnyBanner = WebData.instance.moreButtonData.moreBannerElements.Count > 0;
                    // Runs once per process because isdoneEditing is static. With no banners it
                    // hides the banner's renderer and collider, flattens Hide, lifts the content,
                    // and makes that height the new top scroll limit.
                    if (!isthereAnyBanner && !isdoneEditing)
                    {
                        TheBanner.GetComponent<Renderer>().enabled = false;
                        TheBanner.GetComponent<Collider>().enabled = false;
                        Vector3 vec = Hide.localScale;
                        vec.y = 0.05282835f;
                        Hide.localScale = vec;
                        ContentParent.localPosition = new Vector3(0, 2.870577f, -1.48498f) + Vector3.up * 0;
                        TargetOfScroll.y = maxScroll = ContentParent.localPosition.y;
                        isdoneEditing = true;
                    }

                    PRIDALINPromotion.Instance.EnablePromotionalInteraction(ThisCamera);

                    // Activates before starting coroutines, since Unity can't start a coroutine on
                    // an inactive object.
                    SetActive(true);

                    StartCoroutine(AnimateBannerElements());

                    int number = WebData.instance.moreButtonData.moreElements.Count;
                    // Rows are count / Columns + count % Columns: 7 entries in 2 columns give 3 +
                    // 1 = 4 rows, or 8 slots.
                    int expectedcolums = number / Columns + (number % Columns);
                    number = (number / Columns) + number % Columns;
                    CreateScroll(number);
                    // Slots beyond the list get null, which hides them; in the 7-entry example
                    // slot 7 is hidden.
                    for (int i = 0; i < popIconElements.Length; i++)
                    {
                        if (i < NewElementsInList.Length)
                        {
                            popIconElements[i].Set(NewElementsInList[i]);
                        }
                        else
                        {
                            popIconElements[i].Set(null);
                        }
                    }

                    // Five rows fit without scrolling. Each extra row raises the top limit by one
                    // row spacing: 7 rows give minScroll = maxScroll + 2 · 1.429924.
                    if ((number - 5) > 0)
                    {
                        minScroll = maxScroll + ((number - 5) * -1) * Step;
                    }
                    else
                    {
                        minScroll = maxScroll;
                    }

                    // Ads stay off while the panel is open; CloseActual turns them back on.
                    PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(false);
                    PRIDALIN.Ads.PRIDALINAdmanager.Instance.HideBannerAd();
                    StartCoroutine(AnimateToOpen());
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// False during the open and close animations; Close and ProcessInteraction ignore input
        /// until it is true.
        /// </summary>
        bool canInteract = false;

        /// <summary>
        /// Slides CommonParent up into view while rows fly in from behind the template, each
        /// starting 0.1 s after the one before, then allows input after 2 seconds.
        /// </summary>
        private IEnumerator AnimateToOpen()
        {
            canInteract = false;

            PRIDALINSingleton<PRIDALIN.Animation.PRIDALINSmoothAnimation>.Instance.Animate(CommonParent, new Vector3(0, -10.9739f, 0.8257318f), new Vector3(0, -0.1203156f, 0.8257318f), Speed: 10);

            for (int i = 0; i < HorizontalElementsCreated.Count; i++)
            {
                // Row i starts 0.5·i units further along forward from the template and returns to
                // its grid position after waiting 0.5 + 0.1·i seconds.
                PRIDALINSingleton<PRIDALIN.Animation.PRIDALINSmoothAnimation>.Instance.Animate
                (
                    HorizontalElementsCreated[i].transform, HorizontalElementsPrefab.transform.localPosition + Vector3.forward * i * 0.5f,
                    HorizontalElementsCreated[i].transform.localPosition,
                    Speed: 10,
                    Wait: 0.5f + (0.1f * i)
                );
            }

            yield return new WaitForSeconds(2);

            canInteract = true;
        }

        /// <summary>
        /// Closes only when input is allowed. The scroll snaps to the top before the slide-out, so
        /// the next opening starts at the first row.
        /// </summary>
        public void Close()
        {
            if (canInteract)
            {
                TargetOfScroll.y = maxScroll;
                ContentParent.localPosition = TargetOfScroll;
                StartCoroutine(CloseActual());
            }
        }

        /// <summary>
        /// Slides CommonParent back down at speed 50 and waits 0.5 s, then hides the panel, fires
        /// the closed callback and re-enables normal and banner ads.
        /// </summary>
        private IEnumerator CloseActual()
        {
            canInteract = false;

            PRIDALINSingleton<PRIDALIN.Animation.PRIDALINSmoothAnimation>.Instance.Animate(CommonParent, new Vector3(0, -0.1203156f, 0.8257318f), new Vector3(0, -10.9739f, 0.8257318f), Speed: 50);
            yield return new WaitForSeconds(0.5f);

            canInteract = true;
            if (canInteract)
            {
                // No yield follows, so the callback and ad calls below still run in this same step
                // after deactivation.
                SetActive(false);
            }

            if (onPRIDALINPopUpScreenClosed != null)
            {
                onPRIDALINPopUpScreenClosed();
            }
            PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowAds(true);
            PRIDALIN.Ads.PRIDALINAdmanager.Instance.ShowBannerAd();
        }

        /// <summary>
        /// Handles a tap by the tapped object's name and opens the processed store link; input is
        /// ignored while an animation runs.
        /// </summary>
        public void ProcessInteraction(string clickedOn)
        {
            if (!canInteract)
            {
                return;
            }

            // The banner tap uses BannerCounter as an index into BannerElements, which WebData.Add
            // fills with the same rows as the list the rotation cycles through.
            if (clickedOn == "MorePop_Action_UpperBanner")
            {
                string StoreToOpen = PRIDALINPromotion.Instance.ProcessLink(BannerElements[BannerCounter].StoreURL);
                Application.OpenURL(StoreToOpen);
            }
            else
                if (clickedOn.Contains("MorePop_Action_IconElements"))
                {
                    try
                    {
                        // Slot names have the form MorePop_Action_IconElements$<url>, so element 1
                        // is the URL up to any second '$'. A name with no '$' throws here and the
                        // catch below ignores the tap.
                        string storeurl = clickedOn.Split('$')[1];
                        string StoreToOpen = PRIDALINPromotion.Instance.ProcessLink(storeurl);
                        Application.OpenURL(StoreToOpen);
                    }
                    catch { }
                }
        }

        /// <summary>
        /// Callback type for onPRIDALINPopUpScreenClosed, fired after the panel has been hidden.
        /// </summary>
        public delegate void OnPRIDALINPopUpScreenClosed();

        /// <summary>
        /// Object whose y-scale Show flattens when there are no banner elements.
        /// </summary>
        public Transform Hide;

        /// <summary>
        /// Static, so the no-banner layout change happens at most once per process, even if banners
        /// arrive later.
        /// </summary>
        static bool isdoneEditing = false;
    }

    /// <summary>
    /// One grid slot: its root plus the download button, icon renderer and title text found by
    /// child name.
    /// </summary>
    [Serializable]
    public class PopupIconElements
    {
        public Transform Button;
        public Renderer GameIcon;//Texture
        public TextMesh GameTitle;
        public Transform mainTransform;

        public PopupIconElements()
        {
        }

        public PopupIconElements(Transform t)
        {
            mainTransform = t;
            Button = t.FindChild("GameDownload");
            GameIcon = t.FindChild("GameIcon").GetComponent<Renderer>();
            GameTitle = t.FindChild("GameTitle").GetComponent<TextMesh>();
        }

        /// <summary>
        /// Shows a more-game entry in the slot, or hides the slot for null. It encodes the store
        /// URL into the slot's name for ProcessInteraction, wraps the title to at most three lines
        /// of about ten characters, and gives the icon a new material with the entry's texture.
        /// </summary>
        public void Set(MoreElement element)
        {
            if (element == null)
            {
                mainTransform.gameObject.SetActive(false);
                return;
            }

            mainTransform.gameObject.SetActive(true);
            mainTransform.name = "MorePop_Action_IconElements$" + element.storeUrl;

            GameTitle.text = element.GameName;
            string gameName = GameTitle.text;
            string[] words = gameName.Split(' ');
            int maxWords = words.Length;

            StringBuilder finalName = new StringBuilder();
            StringBuilder lineOfText = new StringBuilder();
            int maxLines = 3;

            // Example, "Super Cool Racing Game": "Super Cool" (a space-joined line stays under 11
            // characters), then "Racing", then "Game". The result keeps a trailing newline.
            int lineNumber = 0;
            int lastWordUsed = 0;
            while (lineNumber < maxLines)
            {
                // A word over 10 characters takes a whole line by itself, unbroken.
                if (words[lastWordUsed].Length > 10)
                {
                    finalName.Append(words[lastWordUsed++]).Append('\n');
                    lineNumber++;
                }
                else
                {
                    lineOfText.Remove(0, lineOfText.Length);
                    // This branch only sees words of 10 or fewer characters, so the loop always
                    // adds at least one word and the Remove below always has a trailing space to
                    // drop.
                    while (lineOfText.Length + words[lastWordUsed].Length < 11)
                    {
                        lineOfText.Append(words[lastWordUsed++]).Append(' ');
                        if (lastWordUsed >= maxWords) break;
                    }

                    lineOfText.Remove(lineOfText.Length - 1, 1);
                    finalName.Append(lineOfText.ToString()).Append('\n');
                    lineNumber++;

                    if (lastWordUsed >= maxWords) break;
                }

                if (lastWordUsed >= maxWords) break;
            }

            // When three lines are used and words remain, the trailing newline becomes "...". If
            // the last packed line is 8 or more characters, two of its characters are dropped as
            // well.
            if (lineNumber == 3 && lastWordUsed < maxWords)
            {
                if (lineOfText.Length + 3 < 11)
                {
                    finalName.Remove(finalName.Length - 1, 1);
                    finalName.Append("...");
                }
                else
                {
                    finalName.Remove(finalName.Length - 3, 3);
                    finalName.Append("...");
                }
            }

            GameTitle.text = finalName.ToString();

            // A new Unlit/Transparent material is built on every call and assigned as the icon's
            // shared material.
            Material mat = new Material(Shader.Find("Unlit/Transparent"));
            mat.mainTexture = element.texture;
            mat.name = Button.name;
            GameIcon.sharedMaterial = mat;
        }
    }

}
