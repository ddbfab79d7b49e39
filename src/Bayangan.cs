using UnityEngine;

public class Bayangan : MonoBehaviour {

    private Transform player;

	// Use this for initialization
	void Start () {
        // Needs an object tagged "Player" in the scene at Start, or this throws.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
	}

    // Update is called once per frame
    void Update()
    {

        // Tracks only the player's x; y stays fixed and z is forced to 0.
        transform.position = new Vector3(player.position.x, transform.position.y, 0);
    }
}
