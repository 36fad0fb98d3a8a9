/*
 * Destroys its own GameObject five seconds after Start, or earlier when the Rewired system player
 * presses "Start", whichever happens first.
 */
using System.Collections;
using Rewired;
using UnityEngine;

public class CloseOnPressButton : MonoBehaviour {
    private Player system;
    void Start(){
        this.system = ReInput.players.GetSystemPlayer();
        StartCoroutine(CloseAfterSec(5));
    }

    IEnumerator CloseAfterSec(float sec) {
        yield return new WaitForSeconds(sec);
        Destroy(this.gameObject);
    }

    void Update () {
        if (system.GetButtonDown("Start")) {
            Debug.Log ("start pressed");
            Destroy(this.gameObject);
        }
    }
}
