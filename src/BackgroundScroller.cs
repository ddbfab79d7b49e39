using UnityEngine;

public class BackgroundScroller : MonoBehaviour {

    public float speed;
    private Renderer render;

    private float scroll;

	// Use this for initialization
	void Start ()
    {
        render = GetComponent<Renderer>();
	}

    // Update is called once per frame
    void Update()
    {

        if (!GlobalValues.inc.IsPlay()) {
            // Runs only while IsPlay is false; the offset wraps past 1 so the tiled texture
            // repeats without the value growing.
            scroll += speed;

            //Jika sudah melebihi Gambar (50% Stage) maka minus dulu untuk ngulang Background
            if (scroll > 1)
            {
                scroll--;
            }

            render.material.mainTextureOffset = new Vector2(scroll, 0);

        }


        
    }
}
