/*
 * Closes the panel by hiding all thirteen listed objects, then deactivating its own GameObject.
 */
using UnityEngine;

public class ETCCanvas : MonoBehaviour {

    public GameObject[] etcObject = new GameObject[13];

    public void CloseEtc() {
        for(int i = 0; i < 13; i++) {
            etcObject[i].SetActive(false);
        }
        this.gameObject.SetActive(false);
    }
}
