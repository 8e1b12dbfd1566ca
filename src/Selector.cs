/*
 * Drives gamepad navigation over a grid of menu buttons for one world, moving a highlight with the
 * d-pad or left stick and acting on the O and A buttons. Start picks which of three kinds of
 * button this instance manages from whichever default field is set, and every later branch tests
 * which of selectedButton, selectedLevel or selectedBuy is non-null. Update turns input into calls
 * to SelectButton, which walks matrixPos through buttonMatrix and recurses past unusable entries,
 * or to SelectLevel, SelectAdjacentLevel and StartLevel. Those act on the shared LevelSelector
 * singleton, whose levels and mods lists are used as parallel lists with the same indices. The
 * component removes itself when no object named OuyaGameObject exists.
 */
using UnityEngine;
using System.Collections;
using OuyaSDK;

/// <summary>
/// One row of buttonMatrix; rows may differ in length, which the horizontal wrap in SelectButton
/// allows for.
/// </summary>
[System.Serializable]
public class Row
{
	public GameObject[] element;
}

public class Selector : MonoBehaviour 
{
	/// <summary>
	/// Update does nothing unless this equals LevelSelector.instance.selectedWorld, so only the
	/// selector for the current world handles input.
	/// </summary>
	public int world;
	
	/// <summary>
	/// Start uses only the first non-null of these three defaults, and that choice fixes which
	/// selected field is set.
	/// </summary>
	public ButtonControl defaultButton;
	public ButtonLevel defaultLevel;
	public ButtonBuy defaultBuy;
	
	private ButtonControl selectedButton;
	private ButtonLevel selectedLevel;
	private ButtonBuy selectedBuy;
	
	/// <summary>
	/// Indexed as buttonMatrix[row][column], with matrixPos.y as the row and matrixPos.x as the
	/// column.
	/// </summary>
	public Row[] buttonMatrix;
	/// <summary>
	/// Starts at (0,0) whichever default is chosen; the float components are cast to int for every
	/// index.
	/// </summary>
	Vector2 matrixPos = Vector2.zero;
	
	/// <summary>
	/// Set when a move came from the d-pad, so a centred stick cannot reset moveTime while a d-pad
	/// button is still held.
	/// </summary>
	private bool isDPad;
	/// <summary>
	/// Seconds a direction has been held since the last reset; a move is allowed only when it is
	/// exactly 0, which paces held-direction repeats.
	/// </summary>
	private float moveTime;
	
	/// <summary>
	/// Runs as a coroutine so the selection can be deferred by a frame or by half a second.
	/// </summary>
	private IEnumerator Start ()
	{
		if(GameObject.Find("OuyaGameObject") == null)
		{
			// Destroys only this component, not its GameObject.
			Destroy(this);
		}
		else
		{
			if(defaultButton != null)
			{
				yield return null;
				selectedButton = defaultButton;
				// A locked default is not highlighted; instead a move to the right skips forward
				// to the first usable button.
				if(!defaultButton.locked)
					defaultButton.Select();
				else
					SelectButton(Vector3.right);
			}
			else if(defaultLevel != null)
			{
				yield return new WaitForSeconds(0.5f);
				// Selection happens only if the first level is unlocked; otherwise selectedLevel
				// stays null and both navigation and O presses are ignored.
				if(!LevelSelector.instance.levels[0].GetComponent<ButtonLevel>().locked)
				{
					defaultLevel.Select();
					selectedLevel = defaultLevel;
				}
			}
			else if(defaultBuy != null)
			{
				defaultBuy.Select();
				selectedBuy = defaultBuy;
			}
		}
		
		yield return null;
	}
	
	void Update () 
	{
		if(world == LevelSelector.instance.selectedWorld)
		{
			// O is handled in a fixed priority: control button, then an active buy button, then
			// level.
			if(OuyaInput.GetButtonDown(0, OuyaController.BUTTON_O))
			{
				if(selectedButton != null)
				{
					StartLevel();
				}
				else if(selectedBuy != null && selectedBuy.gameObject.activeInHierarchy)
				{
					selectedBuy.Press();
				}
				else if(selectedLevel != null)
				{
					SelectLevel();
				}
			}
			else if(OuyaInput.GetButtonDown(0, OuyaController.BUTTON_A))
			{
				Debug.Log("anda");
				LevelSelector.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(LevelSelector.instance.BackSFX);
				// With no level open, A returns to the main menu and the early return skips the
				// movement timing below; otherwise it closes the open level.
				if(LevelSelector.instance.levelSelected == null)
				{
					StartCoroutine(LevelSelector.instance.LoadOnDelay("mainmenu", 0.4f));
					return;
				}
				else
				{
					UnselectLevels();
				}
			}
			else if(OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_LEFT) && moveTime == 0f)
			{
				SelectButton(-Vector2.right);
				
				isDPad = true;
			}
			else if(OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_RIGHT) && moveTime == 0f)
			{
				SelectButton(Vector2.right);
				
				isDPad = true;
			}
			else if(OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_DOWN) && moveTime == 0f)
			{
				SelectButton(-Vector2.up);
				
				isDPad = true;
			}
			else if(OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_UP) && moveTime == 0f)
			{
				SelectButton(Vector2.up);
				
				isDPad = true;
			}
			else if(OuyaInput.GetAxis(0, OuyaController.AXIS_LS_X) < -.5f && moveTime == 0f)
			{
				// Stick moves leave isDPad false, so releasing the stick into the dead zone resets
				// moveTime at once.
				SelectButton(-Vector2.right);
			}
			else if(OuyaInput.GetAxis(0, OuyaController.AXIS_LS_X) > .5f && moveTime == 0f)
			{
				SelectButton(Vector2.right);
			}
			else if(OuyaInput.GetAxis(0, OuyaController.AXIS_LS_Y) < -.5f && moveTime == 0f)
			{
				SelectButton(-Vector2.up);
			}
			else if(OuyaInput.GetAxis(0, OuyaController.AXIS_LS_Y) > .5f && moveTime == 0f)
			{
				SelectButton(Vector2.up);
			}
			else if(OuyaInput.GetButtonDown(0, OuyaController.BUTTON_L1) && LevelSelector.instance.levelSelected != null)
			{
				SelectAdjacentLevel(-1);
			}
			else if(OuyaInput.GetButtonDown(0, OuyaController.BUTTON_R1) && LevelSelector.instance.levelSelected != null)
			{
				SelectAdjacentLevel(1);
			}
			
			// Any direction held past the 0.5 threshold counts toward the repeat delay.
			if(OuyaInput.GetAxis(0, OuyaController.AXIS_LS_Y) > 0.5f ||
			   OuyaInput.GetAxis(0, OuyaController.AXIS_LS_Y) < -0.5f ||
			   OuyaInput.GetAxis(0, OuyaController.AXIS_LS_X) < -0.5f ||
			   OuyaInput.GetAxis(0, OuyaController.AXIS_LS_X) > 0.5f ||
			   OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_LEFT) ||
			   OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_RIGHT) ||
			   OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_DOWN) ||
			   OuyaInput.GetButton(0, OuyaController.BUTTON_DPAD_UP))
			{
				moveTime += Time.deltaTime;
			}
			// Resets when the stick is inside the 0.25 dead zone with no d-pad use, or once 0.15 s
			// has passed; at 60 frames per second a held direction moves about every tenth frame.
			if((OuyaInput.GetAxis(0, OuyaController.AXIS_LS_Y) < 0.25f &&
			   OuyaInput.GetAxis(0, OuyaController.AXIS_LS_Y) > -0.25f &&
			   OuyaInput.GetAxis(0, OuyaController.AXIS_LS_X) > -0.25f &&
			   OuyaInput.GetAxis(0, OuyaController.AXIS_LS_X) < 0.25f && !isDPad) || moveTime > .15f)
			{
				moveTime = 0f;
			}
			
			// Releasing any d-pad button clears both values so the next press moves immediately.
			if(OuyaInput.GetButtonUp(0, OuyaController.BUTTON_DPAD_LEFT) ||
			   OuyaInput.GetButtonUp(0, OuyaController.BUTTON_DPAD_RIGHT) ||
			   OuyaInput.GetButtonUp(0, OuyaController.BUTTON_DPAD_DOWN) ||
			   OuyaInput.GetButtonUp(0, OuyaController.BUTTON_DPAD_UP))
			{
				moveTime = 0f;
				isDPad = false;
			}
		}
	}
	
	/// <summary>
	/// Steps matrixPos once in direction v with wraparound and then selects the button there for
	/// whichever kind is active; an unusable target makes it call itself with the same direction to
	/// keep stepping.
	/// </summary>
	private void SelectButton(Vector2 v)
	{
		// A hidden level button blocks navigation, which is how it stays frozen while SelectLevel
		// has the level grid hidden.
		if((selectedLevel != null && selectedLevel.gameObject.activeSelf) || (selectedButton != null||selectedBuy != null))
		{
			if(v.y > 0)
			{
				// Up lowers y with wrap; with three rows it goes from row 0 to row 2.
				if(matrixPos.y == 0)
					matrixPos.y = buttonMatrix.Length - 1;
				else
					matrixPos.y -= 1;
			}
			else if(v.y < 0)
			{
				if(matrixPos.y == buttonMatrix.Length - 1)
					matrixPos.y = 0;
				else
					matrixPos.y += 1;
			}
			else if(v.x < 0)
			{
				// Left from column 0 goes to the last column of the previous row, wrapping from
				// the first row to the last.
				if(matrixPos.x == 0)
				{
					// Goes to the end of the row above, so uneven rows stay in range.
					if(matrixPos.y == 0)
						matrixPos.y = buttonMatrix.Length - 1;
					else
						matrixPos.y -= 1;
					matrixPos.x = buttonMatrix[(int)matrixPos.y].element.Length - 1;
				}
				else
					matrixPos.x -= 1;
			}
			else if(v.x > 0)
			{
				// Right from the row end goes to column 0 of the next row; with four per row,
				// (3,1) becomes (0,2).
				if(matrixPos.x == buttonMatrix[(int)matrixPos.y].element.Length - 1)
				{
					matrixPos.x = 0;
					if(matrixPos.y == buttonMatrix.Length - 1)
						matrixPos.y = 0;
					else
						matrixPos.y += 1;
				}
				else
					matrixPos.x += 1;
			}
			
			
			if(selectedLevel != null)
			{
				// Level moves happen only while the first level is unlocked; a locked target
				// repeats the step.
				if(!LevelSelector.instance.levels[0].GetComponent<ButtonLevel>().locked)
				{
					if(buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonLevel>().locked)
					{
						SelectButton(v);
					}
					else
					{
						// Unselect and Select run only when the target differs from the current
						// level.
						if(selectedLevel != buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonLevel>())
						{
							selectedLevel.Unselect();
							selectedLevel = buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonLevel>();
							selectedLevel.Select();
						}
					}
				}
			}
			else if(selectedButton != null)
			{
				// Control buttons are skipped when locked or when modBought is false.
				if(buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonControl>().locked == true || buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonControl>().modBought == false)
				{
					SelectButton(v);
				}
				else
				{
					if(selectedButton != buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonControl>())
					{
						selectedButton.Unselect();
						selectedButton = buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonControl>();
						selectedButton.Select();
					}
				}
			}
			else if(selectedBuy != null)
			{
					// Buy buttons have no lock check, so every cell taken here must carry a
					// ButtonBuy.
					selectedBuy.Unselect();
					selectedBuy = buttonMatrix[(int)matrixPos.y].element[(int)matrixPos.x].GetComponent<ButtonBuy>();
					selectedBuy.Select();
			}
		}
	}
	
	/// <summary>
	/// Checks run in order: an unbought level switches to world 2, a zero first entry in D0levels
	/// switches to world 0, an unlocked level opens its mods entry, and a locked one only plays the
	/// back sound.
	/// </summary>
	private void SelectLevel()
	{
		if(!selectedLevel.levelBought)
		{
			StartCoroutine(LevelSelector.instance.SelectWorld(2, 0f));
		}
		else if(SaveManager.instance.D0levels[0] == 0)
		{
			StartCoroutine(LevelSelector.instance.SelectWorld(0, 0f));
		}
		else if(!selectedLevel.locked)
		{
			// The index comes from matching by reference and stays 0 when no entry matches.
			int index = 0;
			for(int i = 0; i < LevelSelector.instance.levels.Count; i++)
			{
				if(selectedLevel.gameObject == LevelSelector.instance.levels[i])
				{
					index = i;
				}
				// Hiding every level also hides selectedLevel, which blocks SelectButton until
				// UnselectLevels shows them again.
				LevelSelector.instance.levels[i].SetActive(false);
			}
			
			// mods[index] pairs with levels[index], so both lists must share order and length.
			LevelSelector.instance.levelSelected = LevelSelector.instance.mods[index].gameObject;
			LevelSelector.instance.mods[index].SetActive(true);
			
			LevelSelector.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(LevelSelector.instance.SelectSFX);
		}
		else
		{
			LevelSelector.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(LevelSelector.instance.BackSFX);
		}
	}
	
	/// <summary>
	/// Handles L1 and R1 while a level is open by closing it, stepping to the next bought, unlocked
	/// level in direction side, and opening that one instead.
	/// </summary>
	private void SelectAdjacentLevel(int side)
	{
		UnselectLevels();
		
		int index = 0;
		for(int i = 0; i < LevelSelector.instance.levels.Count; i++)
		{
			if(selectedLevel.gameObject == LevelSelector.instance.levels[i])
			{
				index = i;
			}
			LevelSelector.instance.levels[i].SetActive(false);
		}
		
		// Wraps at both ends; with six levels, index 5 plus 1 becomes 0 and index 0 minus 1
		// becomes 5.
		if((index + side) == LevelSelector.instance.levels.Count)
			index = 0;
		else if((index + side) < 0)
			index = LevelSelector.instance.levels.Count - 1;
		else
			index += side;
		
		// Skips locked and unbought levels, wrapping only at the top; moving left over them down past
		// 0 throws. With every level skipped it never ends.
		while(LevelSelector.instance.levels[index].GetComponent<ButtonLevel>().locked || !LevelSelector.instance.levels[index].GetComponent<ButtonLevel>().levelBought)
		{
			index += side;
			if(index == LevelSelector.instance.levels.Count)
				index = 0;
		}
		
		selectedLevel.Unselect();
		selectedLevel = LevelSelector.instance.levels[index].GetComponent<ButtonLevel>();
		selectedLevel.Select();
		
		// Converts the list index to grid coordinates using row 0's length as the width; with four
		// per row, index 6 gives x 2 and y 1.
		matrixPos.x = index % buttonMatrix[0].element.Length;
		matrixPos.y = index / buttonMatrix[0].element.Length;
		
		LevelSelector.instance.levelSelected = LevelSelector.instance.mods[index].gameObject;
		LevelSelector.instance.mods[index].SetActive(true);
		
		LevelSelector.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(LevelSelector.instance.SelectSFX);
	}
	
	/// <summary>
	/// An unbought button switches to world 2, an unlocked one with a non-empty levelStr loads the
	/// loading scene after 0.5 s, and a locked one plays the back sound.
	/// </summary>
	private void StartLevel()
	{
		if(!selectedButton.modBought)
		{
			StartCoroutine(LevelSelector.instance.SelectWorld(2, 0f));
		}
		else if(!selectedButton.locked)
		{
			LevelSelector.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(LevelSelector.instance.ToggleSFX);
			if(selectedButton != null && selectedButton.levelStr.Length > 0)
			{
				if(selectedButton.dimension == 1 && selectedButton.level == 1)
				{
					// For dimension 1 level 1, the loading scene goes to d1op while leveltoload
					// keeps the level name separately.
					SaveManager.instance.leveltoload = selectedButton.levelStr;
					LevelSelector.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(LevelSelector.instance.SubmitSFX);
					SaveManager.instance.sceneToLoad = "d1op";
					StartCoroutine(LevelSelector.instance.LoadOnDelay("loading", .5f));
				}
				else
				{
					SaveManager.instance.sceneToLoad = selectedButton.levelStr;
					StartCoroutine(LevelSelector.instance.LoadOnDelay("loading", .5f));
				}
			}
		}
		else
		{
			LevelSelector.instance.gameObject.GetComponent<AudioSource>().PlayOneShot(LevelSelector.instance.BackSFX);
		}
	}
	
	/// <summary>
	/// Restores the grid by showing every level, hiding every mods entry and clearing
	/// levelSelected; mods must be at least as long as levels.
	/// </summary>
	public void UnselectLevels()
	{
		for(int i = 0; i < LevelSelector.instance.levels.Count; i++)
		{
			LevelSelector.instance.levels[i].SetActive(true);
			LevelSelector.instance.mods[i].SetActive(false);
		}
		LevelSelector.instance.levelSelected = null;
	}
}
