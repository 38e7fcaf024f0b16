/*
 * Repeatedly wobbles the scale around the value it had at Awake: a sine at 40 rad/s, damped
 * linearly to zero over 0.3 s, then a 0.2 s rest before the cycle restarts.
 */
using UnityEngine;

public class ScalePunchAnimation : MonoBehaviour {

    Vector3 punchSize = new Vector3(1,0,0.3f);
    float punchWobble = 40;
    float punchLength = 0.3f;
    float pauseBetweenPunches = 0.2f;

    Vector3 orgScale;
    float elapsed = 0;

    void Awake() {
        orgScale = transform.localScale;
    }

	// Update is called once per frame
	void Update () {
        // Falls from 0.3 to 0, so from elapsed 0.3 on the scale equals orgScale.
        float scale = Mathf.Max((punchLength - elapsed), 0);
        Vector3 newScale = orgScale;
        newScale.Scale(Vector3.one + punchSize * Mathf.Sin(elapsed * punchWobble) * scale);
        transform.localScale = newScale;

        elapsed += Time.deltaTime;
        if (elapsed > (pauseBetweenPunches + punchLength)) elapsed = 0;
	}
}
