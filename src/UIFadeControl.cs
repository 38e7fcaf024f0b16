/*
 * Each time the object is enabled, every tweener in anims is enabled, reset to its start and
 * played forward, so the fade replays on every activation.
 */
using UnityEngine;

public class UIFadeControl : MonoBehaviour {

	public UITweener[] anims;

	void OnEnable () {
		PlayAnimation(false);
	}

	void OnDisable () {
	}

	private void PlayAnimation( bool isReverse)
	{
		for( int count=0; count<anims.Length; count++)
		{
			anims[count].enabled = true;
			anims[count].ResetToBeginning();
			anims[count].PlayForward();
		}
	}

	// Update is called once per frame
	void Update () {
	}

	void Start () {

	}
}
