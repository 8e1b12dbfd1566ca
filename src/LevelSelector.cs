/*
 * Drives a world-select menu that slides sideways 1300 units per world, moved by drags, controller
 * shoulder buttons, arrow taps or timed jumps, with each move tweened by HOTween. Update raycasts
 * mouse press, hold and release into BeganTouch, MovedTouch and EndedTouch. Those three share
 * began, grab and the drag deltas, and EndedTouch routes taps by collider name to the level, mode,
 * sound, store, back and ad handlers. Start gathers level buttons and their mode panels into two
 * parallel lists that SelectLevel and UnselectLevels index together, then refreshes mode buttons
 * from the save data. Setting locked once a level starts loading stops all pointer input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class LevelSelector : MonoBehaviour
{
    public Vector3 scrollPosition = Vector3.zero;

    /// <summary>
    /// Index of the world in view; swipes and shoulder buttons keep it within 0..maxWorlds, and
    /// MoveMenu turns it into the menu's x position.
    /// </summary>
    public int selectedWorld { get; set; }

    /// <summary>
    /// Highest world index, not a count: with 3 the menu has worlds 0 to 3 at x = 0, -1300, -2600
    /// and -3900.
    /// </summary>
    public int maxWorlds = 3;

    public float startMouseX;
    public float startMouseY;

    public float deltaMouseX;
    public float deltaMouseY;

    public float menuPosX;
    public float menuPosY;

    /// <summary>
    /// Set when a press starts on a Dimension collider and cleared by MovedTouch when the pointer
    /// is over anything else; drags move the menu and swipes change world only while it is set.
    /// </summary>
    public bool grab;

    public Vector3 newPosition;

    public float tweenTime;
    public float fireSelect;
    public float previousDeltaX;
    public float previousDeltaY;
    public float previousMouseX;
    public float previousMouseY;
    public float mouseDeltaTime;

    public float slingBound;
    public float slingMinX;
    public float slingMaxX;
    public float slingFactor;
    public float drag;

    public GameObject buttonselected;
    public GameObject levelSelected;

    public GameObject dimContainer;
    public GameObject modContainer;
    public AudioClip SelectSFX;
    public AudioClip SubmitSFX;
    public AudioClip BackSFX;
    public AudioClip ToggleSFX;
    public AudioClip SwipeSFX;
    public AudioClip ElasticSFX;

    /// <summary>
    /// Level buttons gathered in Start. Entry i pairs with mods[i], so both lists must keep the
    /// same order and mods must be at least as long.
    /// </summary>
    public List<GameObject> levels;
    public List<GameObject> mods;

    /// <summary>
    /// Set once a level load begins; Update then ignores all pointer input.
    /// </summary>
    public bool locked;

    public delegate void updateButtons();
    /// <summary>
    /// Other code can invoke this to refresh the mode buttons; Start adds _UpdateButtons to it.
    /// </summary>
    public updateButtons UpdateButtons;
    public static LevelSelector instance;
    /// <summary>
    /// Name of the collider under the pointer when the press began. Move and release events over a
    /// different collider cancel the gesture.
    /// </summary>
    public string began;
	public tk2dSprite soundbut;

    /// <summary>
    /// Tweens the menu to the current world's slot with an exponential ease, starting one frame
    /// after the coroutine begins; for example, selectedWorld 2 gives x = -2600 over tweenTime
    /// seconds.
    /// </summary>
    IEnumerator MoveMenu() {
        yield return null;
        Debug.Log("move menu");
        newPosition = - Vector3.right * 1300 * selectedWorld;
        HOTween.To(transform, tweenTime, new TweenParms().Prop("position", newPosition).Ease(EaseType.EaseOutExpo));
    }
	
	
    /// <summary>
    /// Uses the same target as MoveMenu, so at either end of the range the menu springs back to the
    /// current world with an elastic ease instead of moving on.
    /// </summary>
    IEnumerator MoveElasticMenu() {
        yield return null;

        newPosition = - Vector3.right * 1300 * selectedWorld;
        HOTween.To(transform, tweenTime, new TweenParms().Prop("position", newPosition).Ease(EaseType.EaseOutElastic));
    }
	
    /// <summary>
    /// Publishes the instance and creates the save object from resources if none exists yet, so
    /// Start can rely on SaveManager.instance.
    /// </summary>
    void Awake () {
        instance = this;
        if (SaveManager.instance == null)
        {
            CommonScripts.CreateObjectFromResource("GameSaving", Vector3.zero, Quaternion.identity);
        }

    }
    IEnumerator Start () {
        UpdateButtons += _UpdateButtons;

        // Save data must be loaded before the world jumps and the button refresh below read it.
        SaveManager.instance.LoadGame();

        Time.timeScale = 1;
        buttonselected = null;
        fireSelect = 0;
        previousDeltaX = 0;
        previousDeltaY = 0;
        previousMouseX = 0;
        previousMouseY = 0;
        mouseDeltaTime = 0;
        slingBound = 100;
        slingMinX = 0;
        slingMaxX = maxWorlds * -1.3f;
        slingFactor = 0.003f;
        drag = 0.92f;

        // Collects every child whose name contains Level_ from each dimension group except the one
        // named Dimension 0, in child order; that order must match the order of modContainer's
        // children.
        for (int i = 0; i < dimContainer.transform.childCount; i++)
        {
            for (int j = 0; j < dimContainer.transform.GetChild(i).transform.childCount; j++)
            {
                if (dimContainer.transform.GetChild(i).name != "Dimension 0" && dimContainer.transform.GetChild(i).transform.GetChild(j).name.Contains("Level_"))
                {
                    levels.Add(dimContainer.transform.GetChild(i).transform.GetChild(j).gameObject);
                }
            }
        }
        // Mode panels are taken in child order, so panel i belongs to levels[i].
        for (int i = 0; i < modContainer.transform.childCount; i++)
        {
            mods.Add(modContainer.transform.GetChild(i).gameObject);
        }
		
		// PlayerPrefs returns 0 for a missing key, so audio starts muted and paused until the
		// sound button stores 1.
		int AudioControl = PlayerPrefs.GetInt("jsdimensionaudiocontrol");
		
		if(AudioControl == 0)
		{
			AudioListener.volume = 0;
			AudioListener.pause = true;
			soundbut.SetSprite("Botao Som Desligado");
		}
		
		
        // A goBuy flag of 1 jumps to world 2 after 0.25 s and is cleared at once, so it acts only
        // once per setting. Otherwise any recorded win opens world 1 after 0.5 s.
        if(PlayerPrefs.GetInt("goBuy") == 1)
        {
            StartCoroutine(SelectWorld(2, 0.25f));
            PlayerPrefs.SetInt("goBuy", 0);
            PlayerPrefs.Save();
        }
        else if(SaveManager.instance.numberwins > 0)
        {
            StartCoroutine(SelectWorld(1, 0.5f));
        }
            

        yield return new WaitForSeconds(0.5f);
        _UpdateButtons();
    }

    /// <summary>
    /// Refreshes every child that has a ButtonControl in each mode panel from the save data,
    /// setting its bought state, sprite and locked state.
    /// </summary>
    void _UpdateButtons() {
        for (int l = 0; l < mods.Count; l++)
        {
            Transform modContainer = mods[l].transform; 
            for (int i = 0; i < modContainer.childCount; i++) {
                Transform b = modContainer.GetChild(i);
                if (b.GetComponent<ButtonControl>()) {
                    // When the game is bought, every mode is marked bought and shown at full
                    // color, and sprite 5 is swapped for sprite 9.
                    if (SaveManager.instance.gameBought == 1) {
                        b.GetComponent<ButtonControl>().modBought = true;
                        b.GetComponent<tk2dSprite>().color = Color.white;
                        if (b.GetComponent<tk2dSprite>().spriteId == 5) {
                            b.GetComponent<tk2dSprite>().SetSprite(9);
                        }
                    }
                    // The save index is l*10 plus the number after the first five characters of
                    // the button name, minus one; mode panel 1 with suffix 3 gives 12. The
                    // unbought flag is read only when that index lies inside modsNotBought.
                    if (SaveManager.instance.gameBought == 0 && ((l * 10) + int.Parse(b.name.Substring(5)) - 1) < SaveManager.instance.modsNotBought.Length && SaveManager.instance.modsNotBought[(l * 10) + int.Parse(b.name.Substring(5)) - 1] == 0) {
                        b.GetComponent<ButtonControl>().modBought = false;
                        b.GetComponent<tk2dSprite>().SetSprite(5);
                    }

                    // Uses the same index into D1LockedLevels; a 0 there locks the button and
                    // halves its alpha.
                    if (SaveManager.instance.D1LockedLevels[(l * 10) + int.Parse(b.name.Substring(5)) - 1] == 0)
                    {
                        b.GetComponent<ButtonControl>().locked = true;
                        b.GetComponent<tk2dSprite>().color *= new Color(1, 1, 1, 0.5f);
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Jumps straight to a world after a delay. tweenTime grows with the target: world 2 gives 1.0
	/// s, while worlds 0 and 1 get the 0.5 s floor.
	/// </summary>
	public IEnumerator SelectWorld(int world, float delay)
    {
		yield return new WaitForSeconds(delay);
		selectedWorld = world;
        tweenTime = Mathf.Clamp(world * 0.5f, 0.5f, 50);
        StartCoroutine(MoveMenu());
        gameObject.GetComponent<AudioSource>().PlayOneShot(SwipeSFX);
    }
    
	
	
	
    public void TweenedSomeValue(float val) {
        slingFactor = val;
    }
    /// <summary>
    /// Tells the selected mode button to unselect, then clears the selection, even when nothing was
    /// selected.
    /// </summary>
    public void UnselectButton() {
        if (buttonselected != null)
        {
            buttonselected.GetComponent<ButtonControl>().Unselect();
        }
        buttonselected = null;
    }

    /// <summary>
    /// Loads the selected button's level through the loading scene after 0.5 s and sets locked; a
    /// button with an empty levelStr does nothing. Dimension 1 level 1 instead keeps levelStr in
    /// leveltoload, sets d1op as the scene to load and plays the submit sound.
    /// </summary>
    public void StartLevel() {
        if (buttonselected != null)
        {
            ButtonControl s = buttonselected.GetComponent<ButtonControl>();
            if (s.levelStr.Length > 0)
            {
                if (s.dimension == 1 && s.level == 1)
                {
                    SaveManager.instance.leveltoload = s.levelStr;
                    gameObject.GetComponent<AudioSource>().PlayOneShot(SubmitSFX);
                    locked = true;
                    SaveManager.instance.sceneToLoad = "d1op";
                    StartCoroutine(LoadOnDelay("loading", 0.5f));
                
                }
                else
                {
                    locked = true;
                    SaveManager.instance.sceneToLoad = s.levelStr;
                    StartCoroutine(LoadOnDelay("loading", 0.5f));
                }
            }
        }
    }

    public void LoadScene(string lvlname)
    {
        Application.LoadLevel(lvlname);
    }

    public IEnumerator LoadOnDelay(string lvlname, float delay) {
        yield return new WaitForSeconds(delay);
        Application.LoadLevel(lvlname);
    }

    public void BackMenu()
    {
    }

    /// <summary>
    /// Starts a gesture. It remembers the collider name and, on a Dimension collider, the pointer
    /// and menu positions that the drag is measured from.
    /// </summary>
    public void BeganTouch(RaycastHit hit) {
        began = hit.collider.name;

        if(hit.collider.name.Contains("Dimension"))
        {
            startMouseX = Input.mousePosition.x;
            startMouseY = Input.mousePosition.y;

            menuPosX = transform.position.x;
            menuPosY = transform.position.y;

            grab = true;
        }
    }

    /// <summary>
    /// Runs every frame the button is held, including the press frame, and is ignored while a
    /// level's modes are open.
    /// </summary>
    public void MovedTouch(RaycastHit hit) {
        if (levelSelected == null) {
            if (hit.collider.name == began) {
                if(hit.collider.name.Contains("Dimension") && grab) {
                    deltaMouseX = Input.mousePosition.x - startMouseX;
                    deltaMouseY = Input.mousePosition.y - startMouseY;
                    // A 10-pixel dead zone keeps taps from nudging the menu; while dragging, y and
                    // z are forced to 0.
                    if (Mathf.Abs(deltaMouseX) > 10) {
                        transform.position =  new Vector3(menuPosX + deltaMouseX, 0, 0);
                    }
                }
                else
                {
                    grab = false;
                }
            }
            else {
                // Moving onto a different collider abandons the gesture and snaps the menu back.
                CancelTouch();
            }
        }
    }

    /// <summary>
    /// On release over the collider the gesture began on, a drag becomes a swipe. Otherwise the
    /// collider name picks the action through substring tests in this order, so a name containing
    /// several keys takes the first match.
    /// </summary>
    public void EndedTouch(RaycastHit hit) {
        if (hit.collider.name == began) {
            if (hit.collider.name.Contains("Dimension") && grab && levelSelected == null) {
                // Dragging right goes back one world, and at world 0 the menu bounces elastically
                // instead. Example: a delta of 40 at world 2 moves to world 1 at x = -1300.
                if (deltaMouseX > 10) {
                    if (selectedWorld > 0) {
                        selectedWorld--;
                        tweenTime = 0.5f;
                        StartCoroutine(MoveMenu());
                        gameObject.GetComponent<AudioSource>().PlayOneShot(SwipeSFX);
                    } else {
                        tweenTime = 0.5f;
                        StartCoroutine(MoveElasticMenu());
                        gameObject.GetComponent<AudioSource>().PlayOneShot(ElasticSFX);
                    }
                } else if (deltaMouseX < -10) {
                    // Dragging left goes forward until maxWorlds is reached, then bounces.
                    if (selectedWorld < maxWorlds) {
                        selectedWorld++;
                        tweenTime = 0.5f;
                        StartCoroutine(MoveMenu());
                        gameObject.GetComponent<AudioSource>().PlayOneShot(SwipeSFX);
                    } else {
                        tweenTime = 0.5f;
                        StartCoroutine(MoveElasticMenu());
                        gameObject.GetComponent<AudioSource>().PlayOneShot(ElasticSFX);
                    }
                }
            } else {
                if (hit.collider.name.Contains("JumpArrow")) {
                    int d = hit.collider.GetComponent<Yoyo>().direction;
                    // The arrow's direction is subtracted, so a direction of -1 moves one world
                    // forward.
                    selectedWorld -= d;
                    tweenTime = 0.5f;
                    StartCoroutine(MoveMenu());
                    gameObject.GetComponent<AudioSource>().PlayOneShot(SwipeSFX);
                } else if (hit.collider.name.Contains("Mode_")) {
                    SelectButton(hit.collider.gameObject);
                } else if (hit.collider.name.Contains("Level_")) {
                    SelectLevel(hit.collider.gameObject);
                } else if (hit.collider.name.Contains("back")) {
                    gameObject.GetComponent<AudioSource>().PlayOneShot(BackSFX);
                    // With nothing selected, back leaves for the main menu after 0.4 s; otherwise
                    // it only clears the mode and level selection.
                    if (levelSelected == null && buttonselected == null) {
                        
						StartCoroutine(LoadOnDelay("mainmenu", 0.4f));
                    } else {
                        UnselectButton();
                        UnselectLevels();
                    }
                }
				else if(hit.collider.name.Contains("sound"))
				{
					// Toggles pause and volume together, updates the button sprite and stores the
					// choice both in the save object and in PlayerPrefs, which Start reads.
					if(AudioListener.pause == true)
					{
						AudioListener.pause = false;
						AudioListener.volume = 1;
                        soundbut.SetSprite("Botao Som");
						SaveManager.instance.AudioControl = 1;
						PlayerPrefs.SetInt("jsdimensionaudiocontrol", 1);
					}
					else if(AudioListener.pause == false)
					{
						AudioListener.pause = true;
						AudioListener.volume = 0;
                        soundbut.SetSprite("Botao Som Desligado");
						SaveManager.instance.AudioControl = 0;
						PlayerPrefs.SetInt("jsdimensionaudiocontrol", 0);
					}
				}
				else if (hit.collider.name.Contains("play")) {
                    StartLevel();
                } else if (hit.collider.name.Contains("BuyGame")) {
                    BuyGame();
                } else if (hit.collider.name.Contains("SupportStudio")) {
                    SupportStudio();
                } else if (hit.collider.name == "close") {
                    // Hides the close button's parent panel.
                    hit.collider.transform.parent.gameObject.SetActive(false);
                }

                else if (hit.collider.transform.parent.name == "AdButton" && hit.collider.name != "fade")
                {
                    MusicManager.instance.MscSRC.PlayOneShot(SubmitSFX);
                    hit.collider.transform.parent.GetComponent<DisplayAd>().Clicked();
                }

            }
        } else {
            CancelTouch();
        }
    }
    /// <summary>
    /// Clears the gesture's starting collider and tweens back to the current world's slot over 0.5
    /// s.
    /// </summary>
    public void CancelTouch() {
        began = string.Empty;
        tweenTime = 0.5f;
        StartCoroutine(MoveMenu());
    }

    /// <summary>
    /// Both store buttons pass a product id to GlobalStore and play the select sound.
    /// </summary>
    public void BuyGame() {
        GlobalStore.instance.buyItem("buy_game2");
        gameObject.GetComponent<AudioSource>().PlayOneShot(SelectSFX);
    }

    public void SupportStudio() {
        GlobalStore.instance.buyItem("support_studio");
        gameObject.GetComponent<AudioSource>().PlayOneShot(SelectSFX);
    }

    /// <summary>
    /// Checks run in this order: an unbought level jumps to world 2, a zero first D0levels entry
    /// jumps to world 0, an unlocked level opens its modes, and a locked one only plays the back
    /// sound.
    /// </summary>
    public void SelectLevel(GameObject go) {
        if (!go.GetComponent<ButtonLevel>().levelBought) {
            StartCoroutine(SelectWorld(2, 0));
        } else if (SaveManager.instance.D0levels[0] == 0) {
            StartCoroutine(SelectWorld(0, 0));
        } else if (!go.GetComponent<ButtonLevel>().locked) {
            levelSelected = go;
            int index = 0;
            // Finds the level's position in levels while hiding every level; that position picks
            // the paired mode panel, and it stays 0 if the level is not in the list.
            for (int i = 0; i < levels.Count; i++) {
                if (levelSelected == levels[i]) {
                    index = i;
                }
                levels[i].SetActive(false);
            }

            UnselectButton();
            mods[index].SetActive(true);
            gameObject.GetComponent<AudioSource>().PlayOneShot(SelectSFX);
        } else {
            gameObject.GetComponent<AudioSource>().PlayOneShot(BackSFX);
        }
    }

    /// <summary>
    /// An unbought mode sends the view to world 2 and clears any selection, while a locked one only
    /// plays the back sound.
    /// </summary>
    public void SelectButton(GameObject go) {
        if (!go.GetComponent<ButtonControl>().modBought) {
            StartCoroutine(SelectWorld(2, 0));
            UnselectButton();
            UnselectLevels();
        } else if (!go.GetComponent<ButtonControl>().locked) {
            gameObject.GetComponent<AudioSource>().PlayOneShot(ToggleSFX);

            // Tapping the mode that is already selected starts its level, and tapping a different
            // one moves the selection.
            if (buttonselected != null) {
                if (buttonselected == go) {
                    StartLevel();
                    return;
                } else {
                    UnselectButton();
                }
            }
            buttonselected = go;
            go.GetComponent<ButtonControl>().Select();

            if (go.GetComponent<ButtonControl>().locked) {
                UnselectButton();
            }
        } else {
            gameObject.GetComponent<AudioSource>().PlayOneShot(BackSFX);
        }
    }

    /// <summary>
    /// Shows every level again, hides each paired mode panel and clears the open level.
    /// </summary>
    public void UnselectLevels() {
        for (int i = 0; i < levels.Count; i++)
        {
            levels[i].SetActive(true);
            mods[i].SetActive(false);
        }
        levelSelected = null;
    }

    void Update () {
        // The shoulder buttons on controller 0 step one world within 0..maxWorlds, and Y jumps to
        // world 2 while the game is unbought. The else-if chain handles at most one of these per
        // frame, and none while a level is open.
        if (OuyaSDK.OuyaInput.GetButtonDown(0, OuyaController.BUTTON_L1) && selectedWorld > 0 && levelSelected == null) {
            selectedWorld--;
            tweenTime = 0.5f;
            StartCoroutine(MoveMenu());
            gameObject.GetComponent<AudioSource>().PlayOneShot(SwipeSFX);
        } else if (OuyaSDK.OuyaInput.GetButtonDown(0, OuyaController.BUTTON_R1) && selectedWorld < maxWorlds && levelSelected == null) {
            selectedWorld++;
            tweenTime = 0.5f;
            StartCoroutine(MoveMenu());
            gameObject.GetComponent<AudioSource>().PlayOneShot(SwipeSFX);
        } else if (OuyaSDK.OuyaInput.GetButtonDown(0, OuyaController.BUTTON_Y) && SaveManager.instance.gameBought == 0 && levelSelected == null) {
            StartCoroutine(SelectWorld(2, 0));
        }

        // Pointer input runs only while no ad impression is showing and no level load has started.
        // Holding the button with no collider under the pointer cancels the gesture.
        if (!Chartboost.CBBinding.isImpressionVisible() && !locked) {
            if (Input.GetMouseButtonDown (0)) {
                Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast (ray, out hit, 100000000.0f)) {
                    BeganTouch(hit);
                }
            }
            if (Input.GetMouseButton (0)) {
                Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast (ray, out hit, 100000000.0f)) {
                    MovedTouch(hit);
                } else {
                    CancelTouch();
                }
            }
            if (Input.GetMouseButtonUp (0)) {
                Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast (ray, out hit, 100000000.0f)) {
                    EndedTouch(hit);
                }
            }
        }
    }
}
