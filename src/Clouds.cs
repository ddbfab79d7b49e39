/*
 * Gives each spawned cloud a sprite and drifts it sideways at a fixed speed. It holds still while
 * the game is over, finished or flagged as playing, and is removed once it leaves a trigger tagged
 * "Destroy".
 */
using UnityEngine;

public class Clouds : MonoBehaviour {

    private Rigidbody2D bodyClouds;
    [SerializeField]
    private float Xspeed;

    private Vector2 velocity;
    public Sprite[] sprite;

    private SpriteRenderer render;

    // Use this for initialization
    void Start () {

        render = GetComponent<SpriteRenderer>();

        // With more than one sprite, a random index from 0 to Length-1 is drawn, since the int
        // overload of Random.Range excludes its max.
        if (sprite.Length > 1) {
            int rand = Random.Range(0, sprite.Length);
            render.sprite = sprite[rand];
        } else {
            render.sprite = sprite[0];
        }


        bodyClouds = GetComponent<Rigidbody2D>();
        velocity = new Vector2(Xspeed, 0);
    }

    private void FixedUpdate() {

        if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish() && !GlobalValues.inc.IsPlay())
        {
            bodyClouds.velocity = velocity;
        }
        else
        {
            bodyClouds.velocity = new Vector2(0,0);
        }

    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Destroy")
        {
            Destroy(gameObject);
        }
    }

}
