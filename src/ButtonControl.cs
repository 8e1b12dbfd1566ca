/*
 * Drives one selectable menu button. Start reads the saved result for this button's slot and swaps
 * to a plain sprite when that slot is unwon. Select spawns a vortex effect and a description panel
 * as children of the button, and Unselect destroys both. The vt field also acts as the selection
 * guard, so Select does nothing while a vortex already exists.
 */
using UnityEngine;

public class ButtonControl : MonoBehaviour {

    public bool selected;
    public tk2dSprite thisSprt;
    public GameObject vt;
    public GameObject dh;
    public int dimension;
    public int level;
    public int variable;
    public string descStr;
    public string levelStr;
    public bool locked;
    public int won;
    public bool modBought = true;

    private void Awake()
    {
        thisSprt = GetComponent<tk2dSprite>();
    }

	// Use this for initialization
	void Start () {
        selected = false;

        // Dimension 0 reads its result from D0levels and dimension 1 from D1value. Any other
        // dimension keeps won at its inspector value and leaves the sprite unchanged.
        switch (dimension)
        {
            case 0: won = SaveManager.instance.D0levels[variable-1];
                if (won == 0)
                {
                    thisSprt.SetSprite("Carica");
                }
                break;
            // The index is (level-1)*10 + (variable-1), so each level owns ten consecutive
            // entries. For example, level 2 and variable 3 reads slot 12.
            case 1: won = SaveManager.instance.D1value[(((level - 1) * 10) + (variable - 1))];
                // The sprite is not replaced when it already shows sprite id 5.
                if(won == 0 && thisSprt.spriteId != 5)
                {
                    thisSprt.SetSprite("Medalhas D1 Base");
                }
                break;
            default: break;
        }
	}

    public void Select()
    {
        // Requiring vt to be null stops a second vortex and panel from stacking up on repeated
        // clicks.
        if (!locked && modBought && vt == null)
        {
            vt = CommonScripts.CreateObjectFromResource("AI/vortex", transform.position + new Vector3(0f, 0f, 15f), transform.rotation);

            if (dimension == 0)
             vt.GetComponent<tk2dSprite>().SetSprite("RodaDentada 250x250");

            vt.transform.parent = transform;

            // When an object named OuyaGameObject exists, the panel is raised 55 units and its
            // play button is hidden.
            if (GameObject.Find("OuyaGameObject") != null)
            {
                dh = CommonScripts.CreateObjectFromResource("stuff/descriptionholder", Vector3.up * 55f, Quaternion.identity);
                dh.transform.FindChild("play button").gameObject.SetActive(false);
            }
            else 
            { 
                dh = CommonScripts.CreateObjectFromResource("stuff/descriptionholder", Vector3.zero, Quaternion.identity);
            }
            dh.transform.parent = transform;
            // "%val" in the description becomes "^3" followed by D1points[level-1]. This lookup
            // uses level even when dimension is 0.
            dh.GetComponent<ModeDescription>().text.text = descStr.Replace("%val", "^3"+SaveManager.instance.D1points[level-1].ToString());
            dh.GetComponent<ModeDescription>().text.Commit();
        }
    }

    public void Unselect()
    {
        if (!locked && vt != null)
        {
            // Once the frame ends, Unity treats a destroyed object as equal to null, so a later
            // Select can spawn a new pair.
            Destroy(vt);
            Destroy(dh);

        }
    }

    private void OnMouseUpAsButton()
    {
        if (!locked)
            Select();
    }
}
