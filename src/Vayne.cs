using UnityEngine;
using Photon.Pun;

public class Vayne : Player {
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }
}
