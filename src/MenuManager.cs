/*
 * Drives the title menu: on start it restores the saved mute state and hides the purchase buttons
 * once the game is bought, then each frame it turns mouse clicks and controller presses into
 * actions. Clicks are raycast from the menu camera, and the hit object's name selects a branch in
 * ButtonBehavior. The credits panel is reached by tweening this object's local position up and
 * back, and the field ht holds the running tween so the next move can pause it.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour
{
	public Camera thisCamera;
	public GameObject mainMenu;
	public GameObject movingMenu;
	public GameObject confirmBUT;

	public tk2dSprite soundBUT;
	
	public AudioClip submitSFX;
	public AudioClip selectSFX;
	public AudioClip cancelSFX;
	public AudioClip toggleSFX;

	public Holoville.HOTween.Tweener ht;
	
	public GameObject buyRestore;
	public GameObject buyRestore2;
	

	public static MenuManager instance;

	private void Awake()
	{
		MenuManager.instance = this;
	}

	void Start ()
	{
		// GetInt returns 0 for a key never saved, so a first launch starts muted with the muted
		// sprite.
		int audioControl = PlayerPrefs.GetInt ("jsdimensionaudiocontrol");

		if (audioControl == 0) {
			// disable volume
			AudioListener.volume = 0.0f;
			
			//change button
			soundBUT.SetSprite("Botao Som Desligado");
		}
		
		if (SaveManager.instance.gameBought == 1) {
			buyRestore.SetActive(false);
			buyRestore2.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () {
		// Only the release of the left button counts as a click, and only objects with colliders
		// within 1000 units can be hit.
		if (Input.GetMouseButtonUp (0)) {
			RaycastHit cHit;
			Ray ray = thisCamera.ScreenPointToRay (Input.mousePosition);
			
			
			
			if (Physics.Raycast (ray, out cHit, 1000)) {
				
				ButtonBehavior(cHit.collider.gameObject);
			}
		}

		if(OuyaSDK.OuyaInput.GetButtonDown(0, OuyaSDK.OuyaController.BUTTON_O)){
			MusicManager.instance.MscSRC.PlayOneShot(submitSFX);
			Application.LoadLevel("movingmenu");
		}
		else if (OuyaSDK.OuyaInput.GetButtonDown(0, OuyaSDK.OuyaController.BUTTON_Y)){
			
			// The buy shortcut is ignored once gameBought is 1, matching the buttons hidden in
			// Start.
			if(SaveManager.instance.gameBought == 0){
				PlayerPrefs.SetInt("goBuy", 1);
				Application.LoadLevel("movingmenu");
				MusicManager.instance.MscSRC.PlayOneShot(selectSFX);
			}
		}
	}

	IEnumerator MoveUp(){

		// Waiting zero seconds delays the tween by one frame after the coroutine starts.
		yield return new WaitForSeconds(0.0f);

		// Moves the menu up 768 units over two seconds to show the credits.
		ht =  Holoville.HOTween.HOTween.To(transform, 2.0f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0f, 768f, 0f)).Ease(Holoville.HOTween.EaseType.EaseInOutQuad));
		
	}

	IEnumerator MoveDown(){

		yield return new WaitForSeconds(0.0f);

		ht = Holoville.HOTween.HOTween.To(transform, 1.0f, new Holoville.HOTween.TweenParms().Prop("localPosition", Vector3.zero).Ease(Holoville.HOTween.EaseType.EaseInOutQuad));

	}
	
	/// <summary>
	/// Names are matched by substring and the first matching branch wins, so reordering the
	/// branches can send a click to a different action.
	/// </summary>
	void ButtonBehavior (GameObject go)
	{
		

		if (go.name.Contains("face")) {
			MusicManager.instance.MscSRC.PlayOneShot(submitSFX);
			Application.OpenURL("http://www.facebook.com/examplestudio");
		}

		else if (go.name.Contains("twit")) {
			MusicManager.instance.MscSRC.PlayOneShot(submitSFX);
			Application.OpenURL("http://twitter.com/ExampleStudio");
		}

		else if (go.transform.parent.name.Contains("AdButton")) {
			MusicManager.instance.MscSRC.PlayOneShot(submitSFX);
			go.transform.parent.GetComponent<DisplayAd>().Clicked();
		}

		else if (go.name.Contains("Play")) {
			MusicManager.instance.MscSRC.PlayOneShot(submitSFX);
			Application.LoadLevel("movingmenu");
		}

		else if (go.name.Contains("Credits")) {

			// Pausing the current tween keeps two tweens from driving localPosition at once.
			if(ht != null)
				ht.Pause();

			StartCoroutine(MoveUp());
			confirmBUT.SetActive(false);
			MusicManager.instance.MscSRC.PlayOneShot(selectSFX);
		}

		else if (go.name.Contains("Return")) {

			if(ht != null)
				ht.Pause();
			
			MusicManager.instance.MscSRC.PlayOneShot(cancelSFX);
			StartCoroutine(MoveDown());
		}

		
		else if (go.name.Contains("sound")) {

			// Any volume above zero counts as on, so the button toggles between 0 and 1 and saves
			// the choice in both SaveManager and PlayerPrefs.
			if (AudioListener.volume > 0) {
				
				soundBUT.SetSprite("Botao Som Desligado");
				AudioListener.volume = 0;
				SaveManager.instance.AudioControl = 0;
				PlayerPrefs.SetInt("jsdimensionaudiocontrol", 0);
			} else  {
				
				soundBUT.SetSprite("Botao Som");
				AudioListener.volume = 1;
				SaveManager.instance.AudioControl = 1;
				PlayerPrefs.SetInt("jsdimensionaudiocontrol", 1);
			}
		}

		else if (go.name.Contains("yes")) {
			// Resets the save data and then loads it again.
			SaveManager.instance.ResetGame ();
			SaveManager.instance.LoadGame ();

			MusicManager.instance.MscSRC.PlayOneShot(submitSFX);

			confirmBUT.SetActive(false);
		}

		else if (go.name.Contains("no")) {
			confirmBUT.SetActive(false);
			MusicManager.instance.MscSRC.PlayOneShot(cancelSFX);
		}

		else if (go.name.Contains("Reset")) {
			// Reset toggles the confirm panel, which yes and no then close.
			if(confirmBUT.activeInHierarchy){
				confirmBUT.SetActive(false);
			}else{
				confirmBUT.SetActive(true);
			}
			MusicManager.instance.MscSRC.PlayOneShot(toggleSFX);
		}
		
		else if (go.name.Contains ("BuyGame")) {
			PlayerPrefs.SetInt("goBuy", 1);
			Application.LoadLevel("movingmenu");
			MusicManager.instance.MscSRC.PlayOneShot(selectSFX);
		}
		
		else if (go.name.Contains("RestoreGame")) {
			GlobalStore.restorePurchases();
			MusicManager.instance.MscSRC.PlayOneShot(selectSFX);
		}
		
		else if (go.name == "close") {
			go.transform.parent.gameObject.SetActive(false);
		}
	}
}
