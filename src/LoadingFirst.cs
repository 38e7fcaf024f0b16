using UnityEngine;
using System.Collections;
using Fibers;
 
public class LoadingFirst : MonoBehaviour {
 
	// Use this for initialization
	void Start () {
 
		StartCoroutine ( LoadNextScene() );
	}
 
	// Update is called once per frame
	void Update () {
	}
 
	IEnumerator LoadNextScene () {
		// Holds the first scene for 1.5 seconds of scaled time before switching.
		yield return new WaitForSeconds(1.5f);
 
		// The name must match a scene in the build settings, or the load fails.
		Application.LoadLevel("LoadingScene");
	}
}
