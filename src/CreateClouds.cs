/*
 * Spawns the cloud prefab at this object's position on a repeating timer, skipping spawns while
 * the game is over, finished or flagged as playing.
 */
using UnityEngine;

public class CreateClouds : MonoBehaviour {

    [SerializeField]
    private GameObject awan;
    [SerializeField]
    private float rate, time;

	// Use this for initialization
	void Start () {
        // The method is found by its name string, so renaming buatAwan stops spawning; the first
        // call comes after time seconds, then every rate seconds.
        InvokeRepeating("buatAwan", time, rate);
	}

    void buatAwan() {

        if (!GlobalValues.inc.IsGameover() && !GlobalValues.inc.IsFinish() && !GlobalValues.inc.IsPlay())
        {
            Instantiate(awan, transform.position, Quaternion.identity);
        }

    }
}
