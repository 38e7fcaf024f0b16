using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stretch of level: its static geometry, the elements placed on it (relative to its start)
/// and the offset from its start to where the next module begins.
/// </summary>
[Serializable]
public class Module
{
	public string Name;
	public Vector3 End;
	public string StaticGeometry;
	public List<SerializedGameElement> Elements;
}
