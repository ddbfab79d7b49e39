using UnityEngine;

public class Parallaxs : MonoBehaviour {

    public float speed;
    private Renderer render;

    private float scroll;
    private void Start()
    {
        render = GetComponent<Renderer>();

    }

    /// <summary>
    /// Advances only when called; wraps at 1 like the background scroller so the texture tiles.
    /// </summary>
    public void Go() {
        scroll += speed;

        //Jika sudah melebihi Gambar (50% Stage) maka minus dulu untuk ngulang Background
        if (scroll > 1)
        {
            scroll--;
        }



        render.material.mainTextureOffset = new Vector2(scroll, 0);
    }
}
