/*
 * Runs a level scene: it resets the shared run state on wake and fades in. Each frame it then
 * switches the UI panels, shows an interstitial ad and plays the game over sound once the run
 * ends. Restart, Reload and BackToMainMenu fade out and load another scene, while setGas and
 * setBreak hold the drive inputs that the motor script reads. UI panels are used by index: 0
 * during play, 1 at game over, 2 at finish, 3 during fades and 4 while returning to the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    [SerializeField]
    private GameObject[] UI;
    [SerializeField]
    private Animator fade;
    [SerializeField]
    private AudioSource backsound;

    private bool show = false;
    AudioSource gameoverSound;

    //Ads
    private bool isAdsShow;
    private int sceneIndex;
    private int RandomIndex;

    private bool isPlayGameoverSounds = false;
    public bool gas { get; private set; }
    public bool breake { get; private set; }

    public static GameManager inc;

    private void Awake() {
        // inc is set and the shared flags and score are cleared in Awake so every Start and Update
        // in this scene sees a fresh run; this also clears the playing flag set by the menu before
        // loading.
        inc = this;
        GlobalValues.inc.Reset();
    }

    // Use this for initialization
    void Start()
    {
        gameoverSound = GetComponent<AudioSource>();
        StartCoroutine(mulai());
        // Reset also plays the click sound and draws a new promotion each time the scene starts.
        Reset();
    }

    // Update is called once per frame
    void Update () {
        setUI();
        showAds();
        PlayGameoverSound();
    }

    public void Restart() {
        AdManager.ads.ShowBanner(false);
        KlikSounds.instance.Klik();
        UI[3].SetActive(true);
        StartCoroutine(RestartGame());
    }

    public void Reload() {
        AdManager.ads.ShowBanner(false);
        KlikSounds.instance.Klik();
        UI[3].SetActive(true);
        StartCoroutine(ReloadGame());
    }

    protected void setUI() {


        // show latches after the first switch so the panels change only once; a run flagged both
        // over and finished matches neither branch.
        if (!show &&  GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish())
        {

            show = true;
            UI[0].SetActive(false);
            UI[1].SetActive(true);
            UI[2].SetActive(false);
        }
        else if (!show &&  GlobalValues.inc.IsFinish() && !GlobalValues.inc.IsGameover()) {
            show = true;
            UI[0].SetActive(false);
            UI[1].SetActive(false);
            UI[2].SetActive(true);
        }
    }

    public void BackToMainMenu() {
        AdManager.ads.ShowBanner(false);
        KlikSounds.instance.Klik();
        UI[3].SetActive(true);
        StartCoroutine(SwitchToMainMenu());
    }

    private void Reset() {
        isPlayGameoverSounds = false;
        KlikSounds.instance.Klik();
        UI[0].SetActive(true); //Show UI
        UI[1].SetActive(false);
        UI[2].SetActive(false);
        UI[4].SetActive(false);
        show = false;
        //Reset Ads
        isAdsShow = false;
        Promotion.inc.RandomPromot();
    }

    IEnumerator mulai() {
        yield return new WaitForEndOfFrame();
        fade.SetBool("in", false);
        fade.SetBool("out", true);
        // Waits 1.1 s after switching the fade animator to out before hiding UI[3] and showing the
        // banner.
        yield return new WaitForSeconds(1.1f);
        UI[3].SetActive(false);
        yield return new WaitForEndOfFrame();
        AdManager.ads.ShowBanner(true);

    }

    IEnumerator RestartGame() {

        RandomScenes();

        yield return new WaitForEndOfFrame();
        fade.SetBool("in", true);
        fade.SetBool("out", false);
        yield return new WaitForSeconds(1f);
        backsound.Stop();

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneIndex);
        // With activation off, the scene loads in the background but is not switched in until the
        // flag is set, which keeps the fade on screen; Unity holds the reported progress at 0.9 in
        // this state.
        asyncLoad.allowSceneActivation = false;

        yield return new WaitForEndOfFrame();

        float progress = 0;
        // Each frame adds 0.1 to a counter until it reaches the reported progress, so once loading
        // has reached 0.9 this waits about nine frames; if no progress is reported yet, the loop
        // ends at once.
        while (progress < asyncLoad.progress) {
            yield return null;
            progress += 0.1f;
        }

        yield return new WaitForEndOfFrame();
        asyncLoad.allowSceneActivation = true;

    }

    IEnumerator ReloadGame() {
        fade.SetBool("in", true);
        fade.SetBool("out", false);
        yield return new WaitForSeconds(1f);
        backsound.Stop();

        // Reloads the active scene by build index, unlike Restart, which picks scene 2 or 3 at
        // random.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        asyncLoad.allowSceneActivation = false;

        yield return new WaitForEndOfFrame();

        float progress = 0;
        while (progress < asyncLoad.progress)
        {
            yield return null;
            progress += 0.1f;
        }

        yield return new WaitForEndOfFrame();
        asyncLoad.allowSceneActivation = true;
    }

    IEnumerator SwitchToMainMenu() {
        yield return new WaitForEndOfFrame();
        fade.SetBool("in", true);
        fade.SetBool("out", false);
        yield return new WaitForSeconds(1f);

        

        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Main Menu");
        asyncLoad.allowSceneActivation = false;

        // UI[4] stays shown while the menu scene waits a further second before activation; there
        // is no progress loop on this path.
        UI[4].SetActive(true);
        backsound.Stop();

        yield return new WaitForSeconds(1f);
        asyncLoad.allowSceneActivation = true;
    }

    private void showAds() {
        // isAdsShow limits this to one banner hide and one interstitial per scene load, since only
        // Reset clears it and Reset runs in Start.
        if (GlobalValues.inc.IsGameover() || GlobalValues.inc.IsFinish()) {
            if (!isAdsShow) {
                isAdsShow = true;
                AdManager.ads.ShowBanner(false);
                AdManager.ads.ShowInterstitial();
             }
        }
    }

    private void RandomScenes() {

        // The int overload of Random.Range excludes the max, so values are 1 to 10; odd values
        // give scene 2 (five of ten), even values scene 3.
        RandomIndex = Random.Range(1,11);

        switch (RandomIndex) {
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
                sceneIndex = 2;
                break;
            case 8:
                sceneIndex = 3;
                break;
            case 9:
                sceneIndex = 2;
                break;
            case 10:
                sceneIndex = 3;
                break;
            default:
                sceneIndex = 2;
                break;
        }

    }

    public void DownloadPromotGames(string url) {
        Application.OpenURL(url);
    }

    public void PlayGameoverSound() {
        // isPlayGameoverSounds is cleared in Reset and set on the first game over frame, so the
        // sound plays once; a finish does not play it.
        if (GlobalValues.inc.IsGameover() && !isPlayGameoverSounds)
        {
            isPlayGameoverSounds = true;
            gameoverSound.Play();
        }
    }

    /// <summary>
    /// Mesin copies gas and breake each frame while the run is active; FinishContoller clears both
    /// at the finish.
    /// </summary>
    public void setGas(bool gas) {
        this.gas = gas;
    }

    public void setBreak(bool breake) {
        this.breake = breake;
    }
}
