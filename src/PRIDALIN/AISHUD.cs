/*
 * Provides a single, scene-persistent processing HUD that shows a message with a processing
 * symbol, then switches to a success or failure symbol and hides itself two seconds later.
 * Instance finds a HUD already in the scene or builds one from the PRIDALIN_HUD resource, parks it
 * far from the origin and loads its materials and textures. Showing turns InputX off; the delayed
 * DistroyingMethod turns it back on and deactivates the object, and ShowProcessingHud cancels any
 * pending hide so a new operation is not cut short.
 */
using UnityEngine;
namespace PRIDALIN
{
    public class AISHUD : MonoBehaviour
    {

        public const string BGShader = "PRIDALIN/HUD/BG";
        public const string StatusShader = "Unlit/Transparent";
        public const string processingShader = "PRIDALIN/HUD/Processing";

        public TextMesh MessageOfHud;
        public GameObject ProcessingSymbol;
        public GameObject StatusSymbol;
        public GameObject BG;
        /// <summary>
        /// LoadResources fills this with three textures: index 0 processing, 1 success, 2 failure.
        /// The show and hide methods rely on this order.
        /// </summary>
        [HideInInspector]
        public Texture2D[] TextureOfHUD;
        public Transform trans;
        [HideInInspector]
        public Material BGMaterial;
        [HideInInspector]
        public Material StatusMaterial;
        [HideInInspector]
        public Material ProcessingMat;

        /// <summary>
        /// Hides the inherited transform and caches it in trans; if trans is set in the Inspector,
        /// that Transform is returned instead of this object's own.
        /// </summary>
        public Transform transform
        {
            get
            {
                if (trans == null)
                {
                    trans = base.transform;
                }
                return trans;
            }
        }

        #region Singleton Methods
        private static AISHUD instance;
        public static AISHUD Instance
        {
            get
            {
               
                if (instance == null)
                {
                    // A HUD already in a loaded scene is preferred; only when none exists is the
                    // prefab instantiated, set up and kept across scene loads.
                    instance = FindObjectOfType<AISHUD>();
                    if (instance == null)
                    {
                        GameObject go = (GameObject)Instantiate(Resources.Load("PRIDALIN_HUD"));
                        PRIDALINHandling.MakeChildOfPRIDALIN(go.transform);
						go.AddComponent<ScaleForPortrait>();
                        instance = go.GetComponent<AISHUD>();
                        instance.SetMeFar();
                        instance.LoadResources(instance);
                        DontDestroyOnLoad(go);
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Only removes a duplicate once instance is set, which happens in the Instance getter, so
        /// a scene HUD awakening before any access survives.
        /// </summary>
        void Awake()
        {
            if (instance)
            {
                Destroy(gameObject);
            }
        }
        #endregion

        #region Hide n Show with two options
        //-------------------------------------------------------------------------------------
        //	Loading Resources
        //-------------------------------------------------------------------------------------
        public void LoadResources(AISHUD s)
        {
            // Resources.Load returns the loaded assets themselves, so the shader and texture
            // changes below alter these materials for every renderer using them.
            s.BGMaterial = Resources.Load<Material>("Materials/HUD_BG");
            s.StatusMaterial = Resources.Load<Material>("Materials/HUD_STATUS");
            s.StatusMaterial.shader = Shader.Find(StatusShader);

            s.ProcessingMat = Resources.Load<Material>("Materials/HUD_PROCESSING");
            s.ProcessingMat.shader = Shader.Find(processingShader);
            s.TextureOfHUD = new Texture2D[3];
            s.TextureOfHUD[0] = Resources.Load<Texture2D>("Texture/HUD_IMG");
            s.TextureOfHUD[1] = Resources.Load<Texture2D>("Texture/SUCESS");
            s.TextureOfHUD[2] = Resources.Load<Texture2D>("Texture/FAIL");

            s.StatusMaterial.mainTexture = s.TextureOfHUD[1];
            s.ProcessingMat.mainTexture = s.TextureOfHUD[0];
            s.StatusSymbol.GetComponent<Renderer>().sharedMaterial = s.StatusMaterial;
            s.BG.GetComponent<Renderer>().sharedMaterial = s.BGMaterial;
        }

        private void SetMeFar()
        {
            transform.position = new Vector3(-1000, -1000, -1000);
        }

        public void ShowProcessingHud(string MessageToShow_WhenProcessing)
        {
            // String-based: renaming DistroyingMethod silently breaks this cancel and both Invoke
            // calls.
            CancelInvoke("DistroyingMethod");
            InputX.enabled = false;
            gameObject.SetActive(true);
            StatusSymbol.SetActive(false);
            // Setting the texture on sharedMaterial changes every renderer using that material,
            // not just this symbol.
            ProcessingSymbol.GetComponent<Renderer>().sharedMaterial.mainTexture = TextureOfHUD[0];
            ProcessingSymbol.SetActive(true);
            MessageOfHud.text = PRIDALINLocalizationExtended.TranslateIfAvailable(MessageToShow_WhenProcessing);
        }

        public void HideProcessingWithSuccess(string MessageToShow_OnProcessComplete)
        {
            InputX.enabled = false;
            gameObject.SetActive(true);
            StatusSymbol.GetComponent<Renderer>().sharedMaterial.mainTexture = TextureOfHUD[1];
            ProcessingSymbol.SetActive(false);
            StatusSymbol.SetActive(true);
            MessageOfHud.text = PRIDALINLocalizationExtended.TranslateIfAvailable(MessageToShow_OnProcessComplete);

            // Calling a hide again within two seconds schedules a second hide instead of replacing
            // the first, so the first still fires on time.
            Invoke("DistroyingMethod", 2f);
        }


        public void HideProcessingWithError(string MessageToShow_OnProcessFail)
        {
            InputX.enabled = false;
            gameObject.SetActive(true);
            StatusSymbol.GetComponent<Renderer>().sharedMaterial.mainTexture = TextureOfHUD[2];
            ProcessingSymbol.SetActive(false);
            StatusSymbol.SetActive(true);
            MessageOfHud.text = PRIDALINLocalizationExtended.TranslateIfAvailable(MessageToShow_OnProcessFail);

            Invoke("DistroyingMethod", 2f);
        }
        #region ııımportantııı

        private void DistroyingMethod()
        {
            InputX.enabled = true;
            gameObject.SetActive(false);
        }
        #endregion
        #endregion

    }
}
