/*
 * Runs a coroutine when the scene starts that waits half a second, then loads the "Start" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreStart : MonoBehaviour {

    void Start () {

        StartCoroutine(loadScene());
	}

    IEnumerator loadScene()
    {
        // WaitForSeconds uses scaled time, so the load waits while Time.timeScale is zero.
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadScene("Start");
    }
}
