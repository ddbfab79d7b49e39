using UnityEngine;

public class Follow : MonoBehaviour {

    /// <summary>
    /// Must be assigned in the inspector; only x is followed.
    /// </summary>
    public Transform target;
	
	// Update is called once per frame
	void Update () {
        transform.position = new Vector3(target.position.x, transform.position.y, 0);
	}
}
