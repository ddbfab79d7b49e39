/*
 * Picks a random promotion and shows its image; sprite and url are parallel arrays sharing the
 * drawn index, and DownloadThisGames opens the link from the latest pick.
 */
using UnityEngine;
using UnityEngine.UI;

public class Promotion : MonoBehaviour
{
    public static Promotion inc { get; private set; }

    public Image img;
    public Sprite[] sprite;
    public string[] url;

    private string link;

    private void Awake()
    {
        inc = this;
    }

    public void RandomPromot()
    {
        int index = Random.Range(0, sprite.Length);
        img.sprite = sprite[index];
        link = url[index];
    }

    public void DownloadThisGames()
    {
        Application.OpenURL(link);
    }
}
