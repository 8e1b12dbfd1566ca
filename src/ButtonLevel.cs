/*
 * Shows one level's button on the level-select screen. The button is tinted by the lock values of
 * its ten D1 slots and shows a medal when all ten results are nonzero. A padlock is toggled
 * according to purchase state. Start subscribes UpdateButton to LevelSelector's UpdateButtons
 * event, runs CheckLock and CheckMedal, and after a quarter second refreshes again through
 * UpdateButton.
 */
using UnityEngine;
using System.Collections;

public class ButtonLevel : MonoBehaviour {

    public GameObject medal;
    public tk2dSprite thisSprite;
    public Color lockedColor;
    public tk2dSprite locker;
    public GameObject medalsRequiredText;
    public int medalsRequired;
    public bool locked;
    public int levelindex;

    public bool levelBought = true;

	// Use this for initialization
	IEnumerator Start () {

        LevelSelector.instance.UpdateButtons += UpdateButton;
        medalsRequired = SaveManager.instance.medalsUnlocked[levelindex];

        CheckLock();
        CheckMedal();

        // After 0.25 seconds UpdateButton runs, and its final CheckLock reapplies the tint.
        yield return new WaitForSeconds(0.25f);

        UpdateButton();


	}

    private void UpdateButton()
    {

        if (SaveManager.instance.gameBought == 0)
        {

            // With the game not bought, a levelsNotBought entry of 0 hides the medal-count text
            // and shows the padlock instead.
            if (SaveManager.instance.levelsNotBought[levelindex] == 0)
            {
                levelBought = false;
                locker.gameObject.SetActive(true);
                medalsRequiredText.SetActive(false);
            }
            else
            {
                levelBought = true;
                locker.gameObject.SetActive(false);
                medalsRequiredText.SetActive(true);
            }

        }

        else
        {

            levelBought = true;

            thisSprite.color = Color.white;
            locker.gameObject.SetActive(false);

            medalsRequiredText.SetActive(true);
            medalsRequiredText.GetComponent<tk2dTextMesh>().color = Color.white;


        }

        // CheckLock runs last, so its tint overrides the white colours set in the bought branch
        // above.
        CheckLock();

    }

    public void CheckLock()
    {
        bool allunlocked = true;
        // Scans slots levelindex*10 through levelindex*10+9; for levelindex 2 that is slots 20 to
        // 29. If none of them holds 1, locked becomes true and lockedColor is applied; otherwise
        // the button is white.
        for (int i = levelindex * 10; i < (levelindex * 10) + 10; i++)
        {
            if (SaveManager.instance.D1LockedLevels[i] == 1)
            {
                allunlocked = false;
            }
        }
        if (allunlocked)
        {
            locked = true;
            thisSprite.color = lockedColor;
            locker.color = lockedColor;

            medalsRequiredText.GetComponent<tk2dTextMesh>().color = lockedColor;

        }
        else
        {
            locked = false;
            thisSprite.color = Color.white;
            locker.color = Color.white;
            medalsRequiredText.GetComponent<tk2dTextMesh>().color = Color.white;
        }

    }

    public void CheckMedal()
    {
        // The first zero in the ten D1value slots returns early and leaves the medal as it was,
        // because this method never hides it.
        for(int i=levelindex*10;i<(levelindex*10)+10;i++)
        {
          
              if (SaveManager.instance.D1value[i] == 0)
              {
                  return;
              }
        }
  
  medal.SetActive(true);

    }


    public void Select()
    {
        // When selected the button gets a yellow tint and scale 340; Unselect restores white and
        // scale 320.
        thisSprite.color = new Color(1f, 0.949f, 0.384f);
        thisSprite.scale = Vector3.one * 340;
    }

    public void Unselect()
    {
        thisSprite.color = Color.white;
        thisSprite.scale = Vector3.one * 320;
    }

   

    
}
