using UnityEngine;

public class ObstekelManager : MonoBehaviour {

    public GameObject[] obstekel;
    private int obstekelIndexs;

    private void Awake()
    {
        //Random Obstekel
        obstekelIndexs = Random.Range(0, obstekel.Length);
    }

    // Use this for initialization
    void Start () {
        //Enabel Obstekle
        obstekel[obstekelIndexs].SetActive(true);
	}
}
