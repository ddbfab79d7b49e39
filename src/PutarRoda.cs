/*
 * Spins this object about its own position on the Z axis by speed degrees each frame, and stops
 * while the playing flag is set.
 */
using UnityEngine;

public class PutarRoda : MonoBehaviour {

    private Transform target;
    private Vector3 zAxis = new Vector3(0, 0, 1);

    [SerializeField]
    private float speed;

	
    void Start()
    {
        target = gameObject.GetComponent<Transform>();
    }
    // Update is called once per frame
    void Update () {
        if (!GlobalValues.inc.IsPlay()) {
            transform.RotateAround(target.position, zAxis, speed);
        }
      
    }
}
