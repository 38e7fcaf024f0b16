/*
 * Draws the combined bounds of this object and its GameElement's instance in yellow every frame,
 * in the editor as well as in play.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestBoundingBox : MonoBehaviour 
{
	
	// Update is called once per frame
	void Update () {
	    GameElement gameElement = GetComponent<GameElement>();
		// Nothing is drawn until an instance exists.
		if ( gameElement.Instance != null )
		{
			GameObject[] gos = new GameObject[2] { gameElement.gameObject, gameElement.Instance };
			Bounds bounds = BoundsHelper.GetBoundsFromGameObject(true,gos);
			BoundsHelper.DrawBounds(bounds, Color.yellow, 0);
		}
	}
}
