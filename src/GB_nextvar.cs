/*
 * Runs the end-of-level congratulations screen. Start picks the next target, shows a random praise
 * word, and plays a tweened entrance for a sprite and its particles. Each press then moves a step
 * counter through four stages: an interstitial, an unlock check, a description of the next mode,
 * and finally the scene load. Start, CalcDesc and DimZeroDesc share LevelName and varia. OnPress
 * reads save data to decide whether the unlock stage appears, whether all ten modes of the level
 * are cleared, and whether the next scene may load or the player goes to the purchase menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class GB_nextvar : GameButton {

    public string LevelName;
    public bool confirmed;
    public tk2dTextMesh desc;
    public tk2dSprite descIcon;
    /// <summary>
    /// Copy of GameManager.variable taken in Start. CalcDesc switches on it; step 3 of OnPress uses
    /// its own local of the same name.
    /// </summary>
    private int varia;
    public int nextvaria;
    /// <summary>
    /// Press stage: 0 before the first press, 1 unlock check, 2 show the description, 3 load. The
    /// stage blocks are plain ifs, so one press can fall through 0, 1 and 2.
    /// </summary>
    public int steps;

	public ParticleSystem ulps;
	public tk2dSprite ulsprt;
	public ParticleSystem clps;
	public tk2dSprite clsprt;

    public List<string> greatNames;
    
	public Sequence sht;
	public ParticleSystem mdps;
	public tk2dSprite mdsprt;
	public tk2dSprite back;

    public static GB_nextvar instance;
    // Use this for initialization
	void Start () {
		instance = this;
		varia = GameManager.instance.variable;

	    if (GameManager.instance.dimension == 0)
	    {
	        // Dimension 0 indexes D0levels with the 1-based variable, so variable 3 reads
	        // D0levels[2].
	        nextvaria = SaveManager.instance.D0levels[varia - 1];
	    }
	    else if (GameManager.instance.level == 10)
	    {
	        var modesWon = 0;
	        // Indices 90..99 are level 10's slots under the (level - 1) * 10 layout that OnPress
	        // uses, so the sum counts modes won on level 10.
	        for (int i = 90; i < 100; i++)
	        {
	            modesWon += SaveManager.instance.D1value[i];
	        }

            Debug.Log(modesWon);
	        // With at most one mode won and a fresh win, the loading scene is pointed at d1ed and
	        // LevelName is replaced by the loading scene.
	        if (modesWon <= 1 && SaveManager.instance.newwin)
	        {
                SaveManager.instance.sceneToLoad = "d1ed"; LevelName = "loading";
	        }

            if (GameManager.instance.variable == 10)
            {
                nextvaria = 0;
            }
	    }
	    else
	    {
	        nextvaria = 1;
	    } 

		// Words are appended to whatever the serialized list already holds, so the pick below
		// draws from those plus these 21.
		greatNames.Add("awesome");
		greatNames.Add("magnificent");
		greatNames.Add("astonishing");
		greatNames.Add("breathtaking");
		greatNames.Add("fearsome");
		greatNames.Add("formidable");
		greatNames.Add("impressive");
		greatNames.Add("majestic");
		greatNames.Add("stunning");
		greatNames.Add("wonderful");
		greatNames.Add("excellent");
		greatNames.Add("fantastic");
		greatNames.Add("astounding");
		greatNames.Add("exceptional");
		greatNames.Add("extraordinary");
		greatNames.Add("remarkable");
		greatNames.Add("incredible");
		greatNames.Add("striking");
		greatNames.Add("phenomenal");
		greatNames.Add("sensational");
		greatNames.Add("unparalleled");

		// Random.Range with int bounds excludes the maximum, so the index is 0..Count-1.
		desc.text = "CONGRATULATIONS!!\n\nYou are ^1" + greatNames[Random.Range(0,greatNames.Count)] + "^0!";
		desc.Commit();

        sht = new Sequence();
		sht.AppendInterval(0.3f);
		// After the 0.3 s interval, the sprite shrinks from a mirrored 8x scale to its own scale
		// over 0.5 s, ending at 0.8 s.
		sht.Append(HOTween.From(mdsprt, 0.5f, new TweenParms().Prop("scale", new Vector3(-8, 8, 8)).Ease(EaseType.EaseInExpo)));
		// A zero-length tween at time 0 snaps the sprite to its on-screen position before the
		// entrance starts.
		sht.Insert(0, HOTween.To(mdsprt.transform, 0, new TweenParms().Prop("localPosition", new Vector3(0, 150, -30)).Ease(EaseType.Linear)));

		// Zero-length scale reset at 0.8 s, where the shrink ends. Its OnComplete calls PlayPS, so
		// the particles burst at that moment.
		sht.Insert(0.8f, HOTween.To(mdsprt.transform, 0, new TweenParms().Prop("localScale", Vector3.one).OnComplete(PlayPS).Ease(EaseType.Linear)));
		// Relative From tween starting at 0.79 s. The sprite begins offset by a random -25..24
		// units on x and y and springs back elastically over 0.3 s.
		sht.Insert(0.79f , HOTween.From(mdsprt.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(Random.Range(-25,25), Random.Range(-25,25), 0), true).Ease(EaseType.EaseOutElastic)));

		sht.Insert(0.3f, HOTween.To(mdsprt, 0.3f, new TweenParms().Prop("color", Color.white).Ease(EaseType.Linear)));

		sht.Insert(0.6f, HOTween.To(back, 1.5f, new TweenParms().Prop("color", new Color(1,1,1, 0.5f)).Ease(EaseType.Linear)));

		sht.Play();
	}

	public void PlayPS()
	{
		mdps.Play();
	}

	public override void OnPress (RaycastHit hit)
	{
		base.OnPress (hit);

	    // First press: shows an interstitial unless a scene object with that exact name exists. It
	    // then picks the unlock stage only when SaveManager.newwin is set.
	    if (steps == 0)
	    {
            // CHB ADS

	        if (GameObject.Find("OuyaGameObject") == null)
	        {
                CBUIManager.instance.ShowInterstitial();
	        }
           

	        if (!SaveManager.instance.newwin)
	        {
	            steps = 2;
	        }
	        else
	        {
	            steps = 1;
	        }

	    }
		
        if (steps == 1){ // unlock
			ulsprt.color = Color.clear;

            if (!SaveManager.instance.newwin || GameManager.instance.dimension == 0)
            {
                steps = 2;
            }
            else
            {
                var modesWon = 0;
                // Sums the ten mode slots of the current level. For level 3 that covers
                // D1value[20] through D1value[29].
                for (int i = (GameManager.instance.level - 1)*10; i < (GameManager.instance.level - 1) * 10 + 10; i++) {
                    modesWon += SaveManager.instance.D1value[i];
                }

                // A total of 10 plays the cleared effect and ends the press with steps at 2, so
                // the description waits for the next press.
                if (modesWon == 10)
                {
                    desc.text = string.Empty;
                    desc.Commit();

                    steps = 2;

                    clps.Play();
                    HOTween.To(clsprt, 0.5f, new TweenParms().Prop("color", Color.white).Ease(EaseType.EaseOutExpo));
                    HOTween.From(clsprt.transform, 0.5f, new TweenParms().Prop("localRotation", new Vector3(0, 0, Random.Range(-30, 30))).Ease(EaseType.EaseOutElastic));
                    return;
                }
                else {
                    steps = 2;
                }
               
            }

		}

		if (steps == 2) {
			ulsprt.color = Color.clear;
			clsprt.color = Color.clear;
			tk2dTextMesh t = transform.GetChild(0).GetComponent<tk2dTextMesh>();
			t.text = "PLAY";
			t.Commit();

	        if (GameManager.instance.dimension == 0)
	        {
	            DimZeroDesc();
	        }
	        else
	        {
                CalcDesc();
	        }
			// Returning here keeps this press from reaching step 3 and loading at once.
			steps = 3;
			return;
		}

		if (steps == 3){
            // Level 10 and dimension 0 load LevelName as it stands; Start or DimZeroDesc may
            // already have set it to the loading scene.
            if (GameManager.instance.level == 10 || GameManager.instance.dimension == 0)
            {
		        Application.LoadLevel(LevelName);
		    }
		    else
		    {
                // Reads the level from fixed positions in LevelName. A '0' at index 4 means a
                // two-digit level, so '1' at index 3 gives 1 * 10 - 1 = 9; otherwise digit d gives
                // d - 1. In the two-digit case the variant digit sits one place further right, at
                // index 8 instead of 7.
                var lvl = int.Parse(LevelName.Substring(3, 1));
		        if (LevelName.Substring(4, 1) == "0")
		        {
		            lvl = lvl * 10 - 1;
		        }
		        else
		        {
		            lvl -= 1;
		        }

                var varia = 0;
		        if (LevelName.Substring(4, 1) == "0")
		        {
                    varia = int.Parse(LevelName.Substring(8, 1)) - 1;
                }
		        else
		        {
		            varia = int.Parse(LevelName.Substring(7, 1)) - 1;
		        }


                // Loads when the full game is owned, or when levelsNotBought[lvl] and
                // modsNotBought[lvl * 10 + varia] are both 1. For lvl 2 and varia 4 the second
                // flag is modsNotBought[24], checked against the array length first.
                if (SaveManager.instance.gameBought == 1 || (SaveManager.instance.levelsNotBought[lvl] == 1 && lvl*10 + varia < SaveManager.instance.modsNotBought.Length  && SaveManager.instance.modsNotBought[lvl*10 + varia] == 1) )
		        {
                    Application.LoadLevel(LevelName);
		        }
		        else
		        {
                    // Otherwise the goBuy flag is saved and the loading scene is sent on to
                    // movingmenu.
                    PlayerPrefs.SetInt("goBuy", 1);
                    SaveManager.instance.sceneToLoad = "movingmenu";
                    PlayerPrefs.Save();
                    Application.LoadLevel("loading");
                }
		    }
		}
	}

    public void DimZeroDesc()
    {
        SaveManager.instance.sceneToLoad = "prologue";
        LevelName = "loading";
        desc.text = "After failing the attack on the Scrapyard,\nthe creepy figure disappeared...";
        desc.Commit();

    }

    /// <summary>
    /// Writes the next mode's title and blurb for varia, numbered level + 1. A varia outside 1..10
    /// leaves the text as it was.
    /// </summary>
    public void CalcDesc(){

		switch(varia){
		case 1:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Conquest^0\n\nFight through waves of enemies in\norder to survive!";
			break;
		case 2:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Clash Time^0\n\nYou have a limited time to defeat all\nenemy waves and survive!";
			break;
		case 3:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Pig Power^0\n\nUse the awesomeness of your\n^1Dimensional Special Power^0\nto defeat the enemy forces!";
			break;
		case 4:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Evil Arena^0\n\nDefeat your enemies with the help of\nthe environment, but watch your own\nsteps!";
			break;
		case 5:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : The Keeper^0\n\nDefend Johnny Scraps's idol against\nthe advance of the enemy forces!";
			break;
		case 6:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Hardcore^0\n\nYou have less health and your\nWillpower drains faster!";
			break;
		case 7:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Roullette^0\n\nFight your enemies while being\nafflicted by different effects!";
			break;
		case 8:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Pure Pink^0\n\nDefeat all enemies only using your\nnormal abilities!";
			break;
		case 9:
			desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Instakill^0\n\nEveryone only has one chance to\ndefeat each other! One touch and\nyou're toasted!";
			break;
		case 10:
			// Without a survival target for this level, the text is left unchanged rather than
			// indexing past survivalPoints.
			if(GameManager.instance.level < SaveManager.instance.survivalPoints.Length){
				desc.text = "^1LEVEL " + (GameManager.instance.level + 1) + " : Survival^0\n\nSurvive against the enemy onslaught\nuntil you reach ^1" + 
					SaveManager.instance.survivalPoints[GameManager.instance.level] + "^0 points!\nYour score is ^3" + SaveManager.instance.D1points[GameManager.instance.level]+ "^0.";
			}
			break;
		default:
			break;
		}

        Debug.Log(nextvaria);

        // On level 10 the mode text is overwritten with a story line, and the layout shift below
        // is skipped.
        if (GameManager.instance.level == 10)
        {
            desc.text = "After smashing alot of bonnie minions,\nanother creepy guy appeared...";
        }
        else
        {
            descIcon.scale = new Vector3(0.75F, 0.75F, 0.75F);
            desc.anchor = TextAnchor.MiddleLeft;
            // Translate is relative, so this shift would stack on repeated calls. OnPress reaches
            // it once per screen because steps moves to 3 right after.
            desc.transform.Translate(-240, 0, 0);
        }
        desc.Commit();
	}
}
