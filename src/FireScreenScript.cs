/*
 * Plays a timed transition each time the object is enabled. Four parts first snap back to fixed
 * start positions, then slide outward while a sound plays, then vibrate while particles and
 * borders are shown. OnEnable starts the AnimationStart coroutine, which runs for about 5 seconds
 * (0.5 + 0.5 + 4) and ends in AnimationComplete. AnimationComplete stops the effects and
 * animations, hands control to the stage selection script and sets the music volume back to 1.
 */
using UnityEngine;
using System.Collections;
public class FireScreenScript : MonoBehaviour {

	public PRIDALIN.PRIDALINAnimationCurve AC;
	public GameObject[] Part;
	public GameObject[] Part_Border;
	public Material[] PartMaterial;
	public ParticleSystem[] ParticleObject;
	public StageSelectionScript ScriptOfStageSelection;
	public AudioClip ParrySound;
	public AudioSource MyAudioSource;


	void OnEnable(){
		ResetPart();
		// The coroutine is started by its name as a string, and AnimationComplete stops it with
		// the same string, so both must match the method name.
		StartCoroutine("AnimationStart");
	}

	private void Start () {
	
	}

	private void Update () {
	
	}

	void ResetPart(){

		DeActiveBorder();
		// Part must hold at least four entries; these are the start positions the coroutine
		// animates away from.
		Part[0].transform.localPosition = new Vector3 (0, 2.47f, 0.73f);
		Part[1].transform.localPosition = new Vector3 (5.01f, -0.27f, 0);
		Part[2].transform.localPosition = new Vector3 (0.11f, -2.89f, 0.4f);
		Part[3].transform.localPosition = new Vector3 (-4.76f, -0.21f, -0.5f);

	}

	void ActiveBorder(){
		for(int i=0; i<Part_Border.Length; i++){
			Part_Border[i].SetActive(true);
		}
	}

	void DeActiveBorder(){
		for(int i=0; i<Part_Border.Length; i++){
			Part_Border[i].SetActive(false);
		}
	}

	void VibrateStart(){
		for(int i=0; i< PartMaterial.Length; i++){
			// Vibration is turned on and off by setting the shader float "_Freq" on every listed
			// material, to 30 here and back to 0 in VibrateStop.
			PartMaterial[i].SetFloat("_Freq", 30);
		}
	}

	void VibrateStop(){
		for(int i=0; i< PartMaterial.Length; i++){
			PartMaterial[i].SetFloat("_Freq", 0);
		}
	}

	void StopDoAnimate(){
		for(int i=0; i<Part.Length; i++){
			PRIDALIN.Animation2D.StopAndRemoveAllAnimations (Part[i].transform);
		}
	}

	void StartParticle(){
		for(int i=0; i<ParticleObject.Length; i++){
			ParticleObject[i].gameObject.SetActive(true);
		}
	}

	void StopParticle(){
		for(int i=0; i<ParticleObject.Length; i++){
			ParticleObject[i].gameObject.SetActive(false);
		}
	}

	IEnumerator AnimationStart(){

		yield return new WaitForSeconds(0.5f);
		if (UFE.GetMusic ()) {
			// Music is lowered to 0.1 while the parry sound plays and set back to 1 in
			// AnimationComplete.
			UFE.SetVolume(0.1F);
			MyAudioSource.PlayOneShot(ParrySound, 1F);
		}
		// Each part moves outward by 1 unit vertically or 1.4 units horizontally, for example part
		// 1 from x 5.01 to 6.41 and part 3 from -4.76 to -6.16.
		PRIDALIN.Animation2D.DoAnimate (Part [0].transform, new Vector3 (0, 3.47f, 0.73f), PRIDALIN.Animation2D.AnimationMode.LocalPosition, false, 0, AC, 4, Vector3.one);
		PRIDALIN.Animation2D.DoAnimate (Part [1].transform, new Vector3 (6.41f, -0.27f, 0), PRIDALIN.Animation2D.AnimationMode.LocalPosition, false, 0, AC, 4, Vector3.one);
		PRIDALIN.Animation2D.DoAnimate (Part [2].transform, new Vector3 (0.11f, -3.89f, 0.4f), PRIDALIN.Animation2D.AnimationMode.LocalPosition, false, 0, AC, 4, Vector3.one);
		PRIDALIN.Animation2D.DoAnimate (Part [3].transform, new Vector3 (-6.16f, -0.21f, -0.5f), PRIDALIN.Animation2D.AnimationMode.LocalPosition, false, 0, AC, 4, Vector3.one);

		yield return new WaitForSeconds (0.5f);
		VibrateStart();
		StartParticle();
		ActiveBorder();
		yield return new WaitForSeconds (4f);
		VibrateStop();
		AnimationComplete();
	}

	void AnimationComplete(){
		StopParticle();
		StopCoroutine("AnimationStart");
		StopDoAnimate();
		ScriptOfStageSelection.LevelSelectionCommonMethod();
		Debug.Log("Animation Complete");
		UFE.SetVolume(1F);
	}

	void OnDisable(){
	}
}
