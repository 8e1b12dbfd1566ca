/*
 * Plays a cutscene by fading out a list of fog sprites one after another, then loads the next
 * scene through the "loading" scene. When prol is set, it first reveals a new-power object instead
 * of loading. Any key or the controller O button skips: it stops the running coroutines, completes
 * the current tween, clears every fog and takes the same branch. The allow flag makes the prol
 * path two-step: the first skip shows the new power and sets allow, and a later skip loads the
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;



public class CutsceneControl : MonoBehaviour {

    public GameObject skiptext;
    public GameObject loadingText;
    public List<tk2dSprite> fogList;
    public string loadlevel;
    public float screentime;
    public Tweener ht;

    public bool prol;
    public GameObject newPower;

    public bool allow;
    void Start()
    {
        // The skip text pulses forever: localScale grows by 0.2 on each axis relative to its
        // start, then yoyos back.
        HOTween.To(skiptext.transform, 2f, new TweenParms()
        .Prop("localScale", new Vector3(0.2f, 0.2f, 0.2f), true).Loops(-1, LoopType.Yoyo)
        .Ease(EaseType.EaseInOutQuad));

        // This overrides any inspector value, giving 3.5 seconds between fog fades.
        screentime = 3.5f;
        
        MusicManager.instance.MscSRC.Stop();
        // A stored audio setting of 0 mutes the global listener. The music stopped above restarts
        // in GetNextFog after its first delay.
        int audio_enable = PlayerPrefs.GetInt("jsdimensionaudiocontrol");
        if (audio_enable == 0)
            AudioListener.volume = 0f;

        if (prol)
        {
            allow = false;
        }
        else
            allow = true;

        StartCoroutine(GetNextFog(1f));
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            // StopAllCoroutines also cancels a ShowNewPower or LoadDelay that is already pending.
            // The branch below then restarts with a fresh 0.1-second delay.
            StopAllCoroutines();
            if (ht != null)
            {
                ht.Complete();
            }
            for (int i = 0; i < fogList.Count; i++)
            {
                fogList[i].color = new Color(1f, 1f, 1f, 0f);
            }

            if (!prol)
            { 
                StartCoroutine(LoadDelay(0.1f));
            }
            else if (!allow)
            {
                StartCoroutine(ShowNewPower(0.1f));// SHOW NEW POWER
            }
            else
            {
                StartCoroutine(LoadDelay(0.1f));
            }
        }

        // Mirrors the keyboard branch for the O button on controller 0.
        if (OuyaSDK.OuyaInput.GetButtonDown(0, OuyaSDK.OuyaController.BUTTON_O))
        {
            StopAllCoroutines();
            if (ht != null)
            {
                ht.Complete();
            }
            for (int i = 0; i < fogList.Count; i++)
            {
                fogList[i].color = new Color(1f, 1f, 1f, 0f);
            }

            if (!prol)
            {
                StartCoroutine(LoadDelay(0.1f));
            }
            else if (!allow)
            {
                StartCoroutine(ShowNewPower(0.1f));// SHOW NEW POWER
            }
            else
            {
                StartCoroutine(LoadDelay(0.1f));
            }
        }
    }

    public IEnumerator ShowNewPower(float delay)
    {
        // allow is set before the wait, so a skip during the delay or afterwards takes the loading
        // branch.
        allow = true;
        yield return new WaitForSeconds(delay);
        newPower.SetActive(true);
        yield return new WaitForSeconds(3f);
       
        
    }



    public IEnumerator LoadDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        skiptext.SetActive(false);
        loadingText.SetActive(true);
        string scene = loadlevel;


        // A non-empty leveltoload overrides loadlevel and is then cleared, so it is used only
        // once. The chosen scene is passed on through sceneToLoad.
        if (SaveManager.instance != null && SaveManager.instance.leveltoload.Length > 0)
        {
            scene = SaveManager.instance.leveltoload;
            SaveManager.instance.leveltoload = string.Empty;

        }

        if (SaveManager.instance != null)
            SaveManager.instance.sceneToLoad = scene;
        Application.LoadLevel("loading");
    }

    public IEnumerator GetNextFog(float delay)
    {

        yield return new WaitForSeconds(delay);
        MusicManager.instance.MscSRC.Play();
        // Fog i starts fading at 1 + i*3.5 seconds, and each fade lasts 2 seconds. With three fogs
        // the fades start at 1, 4.5 and 8 seconds, and the branch below starts at 12.5 seconds.
        for (int i = 0; i < fogList.Count; i++)
        {

            ht = HOTween.To(fogList[i], 2f, new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f))
                    .Ease(EaseType.EaseOutCubic));

            yield return new WaitForSeconds(screentime);
            
        }

        yield return new WaitForSeconds(1f);

         // On the prol path, ShowNewPower does not load afterwards, so the scene changes only on a
         // later skip.
         if (!prol)
         {
             StartCoroutine(LoadDelay(0.1f));
         }
         else 
         {
             StartCoroutine(ShowNewPower(0.1f));// SHOW NEW POWER
         }
    }
}
