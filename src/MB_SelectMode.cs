/*
 * Reads this mode's completed state from the save data in Start and shows a base, medal or lock
 * animation. When selected, it spawns a vortex and a description panel as children, and Unselect
 * removes them again. Awake caches the animated sprite before Start uses it.
 */
using UnityEngine;

public class MB_SelectMode : MenuButton {

    public string descStr;
    public string levelStr;
    public bool locked;
    public int won;

    GameObject vt;
    GameObject dh;

    private tk2dAnimatedSprite AnimSpr;

    void Awake()
    {
        AnimSpr = GetComponent<tk2dAnimatedSprite>();
    }

    void Start()
    {
        switch (dimension)
        {
            case 0:
                // For dimension 0 only variable counts, so variable 1 reads D0levels[0].
                won = SaveManager.instance.D0levels[variable - 1];
                if(won == 0)
                {
                    AnimSpr.Play("D0Base");
                }
                break;
            case 1:
                // Dimension 1 saves ten values per level, so level 2 variable 3 reads index 12.
                won = SaveManager.instance.D1value[(level - 1) * 10 + (variable - 1)];
				// An unwon entry is unlocked while its position is at most numberwins + 10, or
				// while the same-numbered D0 level is nonzero. With numberwins 2, level 2 variable
				// 3 gives 13 and locks unless D0levels[2] is nonzero.
				int managerValues = (level - 1) * 10 + variable;
                if (won == 0)
                {
					if(managerValues <= (SaveManager.instance.numberwins+10) || SaveManager.instance.D0levels[variable-1] != 0){
                    AnimSpr.Play("D1MedalBase");
					}else{
						AnimSpr.Play("D1Lock");
						locked = true;
					}
                }

				break;

				
            default:
                break;
        }
    }
	
	
	
    public override void Select()
    {
        base.Select();
        // vt also serves as a selected flag, so repeated Select calls don't spawn a second vortex.
        if (!locked && vt == null)
        {
            vt = CommonScripts.CreateObjectFromResource("AI/vortex", transform.position + new Vector3(0, 0, 15), transform.rotation);
            if (dimension == 0)
            {
                vt.GetComponent<tk2dSprite>().SetSprite("RodaDentada 250x250");
            }
            vt.transform.parent = transform;
            dh = CommonScripts.CreateObjectFromResource("stuff/descriptionholder", Vector3.zero, Quaternion.identity);
            dh.transform.parent = transform;
            // The %val token becomes ^3 followed by this level's D1points value.
            dh.GetComponent<ModeDescription>().text.text = descStr.Replace("%val", "^3" + SaveManager.instance.D1points[level - 1]);
            dh.GetComponent<ModeDescription>().text.Commit();
        }

    }

    public override void Unselect()
    {
        base.Unselect();
        if (!locked && vt != null)
        {
            Destroy(vt);
            Destroy(dh);
        }
    }
}
