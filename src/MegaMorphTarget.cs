using UnityEngine;

/// <summary>
/// Serializable so Unity stores target data with the owning component.
/// </summary>
[System.Serializable]
// Create a new one of these for each morph target
public class MegaMorphTarget
{
	public float		percent;
	public string		name="Empty";
	public bool			showparams=true;
	public Vector3[]	points;
	public MOPoint[]	loadpoints;
}
