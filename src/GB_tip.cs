/*
 * Builds a set of gameplay tips for the current dimension and mode and cycles through them on the
 * tip button. Start caches the mode, dimension and level from GameManager, fills the two parallel
 * lists through SortTips, then picks a random starting index. NextTip and PreviousTip step that
 * index with wraparound and push the text and matching icon to the display. Tip holds a
 * description and a sprite name as a serializable pair.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Tip{
	public string description;
	public string sprt;

	public Tip(string d, string s){
		this.description = d;
		this.sprt = s;
	}
}

public class GB_tip : GameButton {

    #region TipsList

    public tk2dTextMesh desc;
	public tk2dSprite descIcon;
	/// <summary>
	/// Copies of GameManager.variable, dimension and level. SortTips reads them, so Start must set
	/// them before calling it.
	/// </summary>
	int varia;
	int dimen;
	int level;
	
	/// <summary>
	/// Parallel lists: tiplist[i] is shown with the sprite named tipiconlist[i]. Each tip must be
	/// added together with its icon, in the same order, or later tips show the wrong picture.
	/// </summary>
	public List<string> tiplist;
	public List<string> tipiconlist;
	/// <summary>
	/// Index of the tip on screen, kept within 0..Count-1 by the wrap checks in NextTip and
	/// PreviousTip.
	/// </summary>
	public int rand;
    
	public static GB_tip instance;
    #endregion

    // Use this for initialization
    void Start()
    {
      
        instance = this;
        varia = GameManager.instance.variable;
        dimen = GameManager.instance.dimension;
        level = GameManager.instance.level;

        // The lists are filled before the pick so Count is final. Int Range excludes Count, so the
        // index is valid whenever at least one tip exists.
        SortTips();
        rand = UnityEngine.Random.Range(0, tiplist.Count);

        // When a scene object with that exact name exists, a tip is shown at once. Because NextTip
        // advances first, that tip is the one after the random pick. Otherwise nothing here writes
        // a tip until the first press.
        if (GameObject.Find("OuyaGameObject") != null)
        {
            NextTip();
        }
    }

    public void NextTip()
    {
        // Wraps past the end: with 7 tips, index 6 becomes 7 and then 0.
        rand++;

        if (rand == tiplist.Count)
        {
            rand = 0;
        }

        desc.text = tiplist[rand];
        descIcon.SetSprite(tipiconlist[rand]);
        // Icon scale and text layout are reapplied on every call. The x position is set absolutely
        // to -240, so repeated presses do not drift the text.
        descIcon.scale = new Vector3(640, 640, 640);
        desc.anchor = TextAnchor.MiddleLeft;
        desc.transform.localPosition = new Vector3(-240, desc.transform.localPosition.y, desc.transform.localPosition.z);
        desc.Commit();
    }

    public void PreviousTip()
    {
      
        // Wraps below zero: index 0 becomes -1 and then Count - 1, which is 6 with 7 tips.
        rand--;

        if (rand == -1)
        {
            rand = tiplist.Count - 1;
        }

        desc.text = tiplist[rand];
        descIcon.SetSprite(tipiconlist[rand]);
        descIcon.scale = new Vector3(640, 640, 640);
        desc.anchor = TextAnchor.MiddleLeft;
        desc.transform.localPosition = new Vector3(-240, desc.transform.localPosition.y, desc.transform.localPosition.z);
    }
    /// <summary>
    /// Each press advances one tip; stepping backward happens only through PreviousTip.
    /// </summary>
    public override void OnPress(RaycastHit hit)
    {
        
        base.OnPress(hit);
        NextTip();
    }

    /// <summary>
    /// Only appends, so a second call would duplicate every pair; Start calls it once. Later
    /// dimensions get a set chosen by varia, some with a tip added only when level is above 2.
    /// Dimension 0 gets the two general tips in the else branch.
    /// </summary>
    public void SortTips()
    {
        if (dimen > 0)
        {
            // A varia outside 1..10 hits default and adds nothing. The lists then hold only their
            // serialized contents, and may be empty.
            switch (varia)
            {
                // Mode 1: seven tips, mixing defence, freeze, explosions, calling help, ice,
                // slipping and critical hits.
                case 1://CONQUEST
                    tiplist.Add("Shield your opponents attacks\nwhenever you can!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    tiplist.Add("If you can't outrun an ^1explosion^0, just\ndefend against it!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("Someone affected by ^1freeze^0 will take\ndamage while frozen!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("You can break an icecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("Icy surfaces make you slip and can\n^1freeze^0 you solid!");
                    tipiconlist.Add("Slipery - 64x64");
                    tiplist.Add("A ^1critical hit^0 always deals double\ndamage!");
                    tipiconlist.Add("criticon");
                    break;
                // Mode 2: nine tips, ten when level is above 2. It reuses the first five general
                // tips and adds tips about snow slowdown and not wasting time.
                case 2://CLASH TIME
                    tiplist.Add("Shield your opponents attacks\nwhenever you can!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    tiplist.Add("If you can't outrun an ^1explosion^0, just\ndefend against it!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("Someone affected by ^1freeze^0 will take\ndamage while frozen!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("You can break an icecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("Crossing the snow will ^1slow^0 you down!");
                    tipiconlist.Add("SpeedDown - 64x64");
                    tiplist.Add("When on the clock, dont waste time\nrunning around!");
                    tipiconlist.Add("Porcabuga 69x74");
                    tiplist.Add("Try to eliminate the maximum enemies\npossible with one shot!");
                    tipiconlist.Add("Porcabuga 69x74");
                    // Level-gated pair; the tip and its icon are added together so the lists stay
                    // aligned. The same pattern recurs in modes 5, 9 and 10.
                    if (level > 2)
                    {
                        tiplist.Add("Don't scare your enemies, destroy\nthem!");
                        tipiconlist.Add("BoneRanger 45x66");
                    }
                    tiplist.Add("Try not to waste time on slippery\nsurfaces!");
                    tipiconlist.Add("Slipery - 64x64");
                    break;
                // Mode 3: four tips, all about the transformed form, its shield, its resistance to
                // freezing and the shockwave.
                case 3://PIG POWER
                    tiplist.Add("On PigPower you can rampage all over\nthe map without worrying about\n^1willpower^0!");
                    tipiconlist.Add("Porcabuga 69x74");
                    tiplist.Add("Porcabuga's shield can withstand all\ndamage!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    tiplist.Add("Porcabuga's leather skirt keeps him\nfrom ^1freezing^0!");
                    tipiconlist.Add("Porcabuga 69x74");
                    tiplist.Add("A timed shockwave can repel\nexploding BoneBombs!");
                    tipiconlist.Add("Bonebomb 65x49");
                    break;
                // Mode 4: seven tips. Two of them use the Ossos icon, and one knockback tip reuses
                // the frozen icon.
                case 4://EVIL ARENA
                    tiplist.Add("Shield your opponents attacks\nwhenever you can!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("You can break an icecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("Remember that an evil arena hurts\nboth sides!");
                    tipiconlist.Add("Ossos");
                    tiplist.Add("Your attacks always knockback\nminions on the evil arena!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("^1Bones^0 are evil!");
                    tipiconlist.Add("Ossos");
                    tiplist.Add("Icy surfaces make you slip and can\n^1freeze^0 you solid!");
                    tipiconlist.Add("Slipery - 64x64");
                    break;
                // Mode 5: ten tips, eleven when level is above 2, most about protecting the statue
                // from explosions and the siege.
                case 5://THE KEEPER
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("If you can't outrun an ^1explosion^0, just\ndefend against it!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("You can break an icecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    // Only above level 2 is the tip about enemies ignoring the player while
                    // attacking the statue added.
                    if (level > 2)
                    {
                        tiplist.Add("When attacking ^1the statue^0, the evil\nminions will ignore you!");
                        tipiconlist.Add("BoneRanger 45x66");
                    }
                    tiplist.Add("^1Explosions^0 hurt the statue, ALOT!");
                    tipiconlist.Add("Bonebomb 65x49");
                    tiplist.Add("Calling ^1Johnny Scraps^0 can stall the\nsiege for a few moments!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("During ^1auto destruct^0 the Bonebombs\nare only waiting to go BOOM!");
                    tipiconlist.Add("Bonebomb 65x49");
                    tiplist.Add("You can use Scraps's Power\nto ^1freeze^0 exploding bombs!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("Icy surfaces make you slip and can\n^1freeze^0 you solid!");
                    tipiconlist.Add("Slipery - 64x64");
                    tiplist.Add("A ^1critical hit^0 always deals double\ndamage!");
                    tipiconlist.Add("criticon");
                    tiplist.Add("You can use your body to shield\nattacks!");
                    tipiconlist.Add("Porco Def 79x41");
                    break;
                // Mode 6: ten tips, including the half-health and scarce-willpower reminders
                // specific to this mode.
                case 6://HARDCORE
                    tiplist.Add("Shield your opponents attacks\nwhenever you can!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    tiplist.Add("If you can't outrun an ^1explosion^0, just\ndefend against it!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("Someone affected by ^1freeze^0 will take\ndamage while frozen!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("You can break an icecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("If you're taking too much damage,\ndodging attacks is the way to go!");
                    tipiconlist.Add("Porco Dodge 72x61");
                    tiplist.Add("When tackling the hardcore mode,\nyour ^1willpower^0 is much more scarce!");
                    tipiconlist.Add("Porcabuga 69x74");
                    tiplist.Add("You start with ^1half health^0 but the\nminions do the same damage!");
                    tipiconlist.Add("Bonebomb 65x49");
                    tiplist.Add("Icy surfaces make you slip and can\n^1freeze^0 you solid!");
                    tipiconlist.Add("Slipery - 64x64");
                    tiplist.Add("A ^1critical hit^0 always deals double\ndamage!");
                    tipiconlist.Add("criticon");
                    break;
                // Mode 7: ten tips, several about status effects. Three of them share the
                // Exclamacao icon.
                case 7://ROULETTE
                    tiplist.Add("Shield your opponents attacks\nwhenever you can!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    tiplist.Add("If you can't outrun an ^1explosion^0, just\ndefend against it!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("Someone affected by ^1freeze^0 will take\ndamage while frozen!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("Be careful when ^1weakened^0, has you\nwill take more damage!");
                    tipiconlist.Add("Weakened 64x64");
                    tiplist.Add("Take advantage of the ^1warning^0 when\nplaying roulette!");
                    tipiconlist.Add("Exclamacao 60x61");
                    tiplist.Add("Have no worries when your ^1Invencible^0!");
                    tipiconlist.Add("Invencible - 64x64");
                    tiplist.Add("When ^1confused^0, it might be wise to\ndefend or keep a distance!");
                    tipiconlist.Add("Exclamacao 60x61");
                    tiplist.Add("When ^1frozen^0 you can break the\nicecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("When mass goes down, some enemies\nare harder to reach!");
                    tipiconlist.Add("Exclamacao 60x61");
                    break;
                // Mode 8: nine tips. The first says defend instead of shield and uses the
                // untransformed defence icon, matching a mode without transforming.
                case 8://PURE PINK
                    tiplist.Add("Defend your opponents attacks\nwhenever you can!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("If you can't outrun an ^1explosion^0, just\ndefend against it!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("Someone affected by ^1freeze^0 will take\ndamage while frozen!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("You can break an icecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("While you can't transform, ^1Johnny\nScraps^0 is always there for you!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("Enemies are evil, even for themselves!");
                    tipiconlist.Add("Bonebomb 65x49");
                    tiplist.Add("Icy surfaces make you slip and can\n^1freeze^0 you solid!");
                    tipiconlist.Add("Slipery - 64x64");
                    tiplist.Add("A ^1critical hit^0 always deals double\ndamage!");
                    tipiconlist.Add("criticon");
                    break;
                // Mode 9: four tips, five when level is above 2. It is the only set without the
                // shared explosion and freeze tips.
                case 9://INSTAKILL
                    tiplist.Add("Stay away from the ^1bones^0, they sting!");
                    tipiconlist.Add("Ossos");
                    tiplist.Add("You can only shield while in ^1Porcabuga^0!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    if (level > 2)
                    {
                        tiplist.Add("Try taking one enemy at a time.");
                        tipiconlist.Add("BoneRanger 45x66");
                    }
                    tiplist.Add("^1Johnny's^0 help might come in handy!");
                    tipiconlist.Add("Sucatas 54x74");
                    tiplist.Add("Icy surfaces make you slip and can\n^1freeze^0 you solid!");
                    tipiconlist.Add("Slipery - 64x64");
                    break;
                // Mode 10: eight tips, nine when level is above 2, adding the quota and score
                // tips.
                case 10://SURVIVAL
                    tiplist.Add("Someone affected by ^1freeze^0 will take\ndamage while frozen!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("Shield your opponents attacks\nwhenever you can!");
                    tipiconlist.Add("Porcabuga Def 73x71");
                    tiplist.Add("You can break an icecube by attacking!");
                    tipiconlist.Add("pigfrozenicon");
                    tiplist.Add("If you can't outrun an ^1explosion^0, just\ndefend against it!");
                    tipiconlist.Add("Porco Def 79x41");
                    tiplist.Add("If there are too many enemies to\nhandle alone, call in some help!");
                    tipiconlist.Add("Sucatas 54x74");
                    if (level > 2)
                    {
                        tiplist.Add("You just need to reach the ^1quota^0 to get\nthe medal!");
                        tipiconlist.Add("BoneRanger 45x66");
                    }
                    tiplist.Add("The more minions you survive, the\nhigher your score gets!");
                    tipiconlist.Add("Bonebomb 65x49");
                    tiplist.Add("Icy surfaces make you slip and can\n^1freeze^0 you solid!");
                    tipiconlist.Add("Slipery - 64x64");
                    tiplist.Add("A ^1critical hit^0 always deals double\ndamage!");
                    tipiconlist.Add("criticon");
                    break;
                default:
                    break;
            }

        }
        else
        {
            // Dimension 0 gets only these two tips, whatever varia and level hold.
            tiplist.Add("If you're taking too much damage,\ndodging attacks is the way to go!");
            tipiconlist.Add("Porco Dodge 72x61");
            tiplist.Add("A ^1critical hit^0 always deals double\ndamage!");
            tipiconlist.Add("criticon");
        }
    }
}
