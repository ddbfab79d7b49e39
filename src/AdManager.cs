/*
 * Keeps one ad manager alive across scenes: the first instance's Awake claims the static ads,
 * survives scene loads and initialises the ad service with gameId, and any later copy destroys
 * itself. The Show methods pass fixed placement names.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour {

    [SerializeField]
    private string gameId;

    public static AdManager ads { get; private set; }

    private void Awake() {
        //Singleton
        if (!ads)
        {
            ads = this;
            DontDestroyOnLoad(gameObject);
            Advertisement.Initialize(gameId);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowBanner(bool show) {
        if (show) {
            Advertisement.Banner.Show("banner");
        } else {
            Advertisement.Banner.Hide();
        }
    }

    public void ShowInterstitial() {
        Advertisement.Show("video");
    }

    public void ShowUnityAds() {
        Advertisement.Show("rewardedVideo");
    }
}
