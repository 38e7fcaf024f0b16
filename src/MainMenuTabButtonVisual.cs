/*
 * Holds a tab button's on, off and badge objects.
 */
using UnityEngine;

public class MainMenuTabButtonVisual : MonoBehaviour
{
	public GameObject on;

	public GameObject off;

	public GameObject badge;
}
