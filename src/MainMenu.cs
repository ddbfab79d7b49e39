/*
 * Drives the main menu: on start it picks a promotion, fades in, clears the shared run state,
 * picks the level scene to load and shows the stored high score. Play fades out, loads that scene
 * in the background, flags the game as playing and activates the scene a second later. Escape or
 * Exit(true) opens the exit panel with an ad, and Exit(false) closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

    [Header("Main Menu Obj Ui")]
    [SerializeField]
    private Text highscoretxt;
    [SerializeField]
    private Animator fade;
    [SerializeField]
    private GameObject[] ui;
    [SerializeField]
    private GameObject objFade;
    [SerializeField]
    private GameObject exitObj;
    [SerializeField]
    private AudioSource backsound;
    [SerializeField]
    private AudioSource sepeda;

    private bool isExit;
    private int sceneIndex;
    private int RandomIndex;


    void Start () {
       StartMenu();
	}
	
	// Update is called once per frame
	void Update () {
        // isExit stops repeated Escape presses from reopening the panel and showing another ad
        // until Exit(false) clears it.
        if (Input.GetKeyDown(KeyCode.Escape) && !isExit) {
            isExit = true;
            Exit(true);
        }
	}

    IEnumerator playDone() {
        objFade.SetActive(true);
        yield return new WaitForEndOfFrame();
        ui[0].SetActive(false);
        fade.SetBool("in", true);
        fade.SetBool("out", false);
        yield return new WaitForSeconds(1f);

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Single);
        asyncLoad.allowSceneActivation = false;

        ui[1].SetActive(true);
        // Scripts that check IsPlay, such as the wheel spinner and cloud spawner, stop while this
        // flag is set; GameManager's Awake clears it in the loaded scene.
        GlobalValues.inc.setPlay(true);
        backsound.Stop();
        sepeda.Stop();
        // The scene is activated only after this second, keeping ui[1] on screen while it loads.
        yield return new WaitForSeconds(1f);
        asyncLoad.allowSceneActivation = true;

    }

    IEnumerator ienumStart() {
        // The level is drawn here when the menu starts, so playDone loads the scene chosen at that
        // moment.
        RandomScenes();
        fade.SetBool("in", false);
        fade.SetBool("out", true);
        yield return new WaitForSeconds(1f);
        objFade.SetActive(false);
    }

    private void RandomScenes() {


        // Max is exclusive: values 1 to 10; 2, 4, 6, 7, 9 give scene 3 and the rest scene 2.
        RandomIndex = Random.Range(1, 11);

        switch (RandomIndex)
        {
            case 1:
                sceneIndex = 2;
                break;
            case 2:
                sceneIndex = 3;
                break;
            case 3:
                sceneIndex = 2;
                break;
            case 4:
                sceneIndex = 3;
                break;
            case 5:
                sceneIndex = 2;
                break;
            case 6:
                sceneIndex = 3;
                break;
            case 7:
                sceneIndex = 3;
                break;
            case 8:
                sceneIndex = 2;
                break;
            case 9:
                sceneIndex = 3;
                break;
            case 10:
                sceneIndex = 2;
                break;
            default:
                sceneIndex = 3;
                break;
        }

    }


    private void StartMenu() {

        Promotion.inc.RandomPromot();

        // A coroutine runs up to its first wait at once, so RandomScenes and the fade flags are
        // already set before the lines below run.
        StartCoroutine(ienumStart());

        GlobalValues.inc.Reset();
        isExit = false;

        ui[0].SetActive(true);
        ui[1].SetActive(false);
        fade.SetBool("out", true);
        fade.SetBool("in", false);

        // The stored high score is shown as its saved string, with "0" when none exists.
        highscoretxt.text = " Highscore : " + PlayerPrefs.GetString("Highscore", "0");
    }

    public void Play() {
        KlikSounds.instance.Klik();
        StartCoroutine(playDone());
    }

    public void Exit(bool exit) {
        KlikSounds.instance.Klik();
        if (exit)
        {
            isExit = true;
            exitObj.SetActive(true);
            AdManager.ads.ShowUnityAds();
        } else {
            Promotion.inc.RandomPromot();
            isExit = false;
            exitObj.SetActive(false);
        }
    }

    public void Quit() {
        Application.Quit();
    }

    public void DownloadPromotGames(string url) {
        Application.OpenURL(url);
    }

} 
