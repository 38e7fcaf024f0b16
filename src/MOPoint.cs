/*
 * Serializable data holder with an int id, a Vector3 p and a float w.
 */
using UnityEngine;

[System.Serializable]
public class MOPoint
{
	public int id;
	public Vector3 p;
	public float w;
}
