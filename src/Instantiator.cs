using System;
using UnityEngine;

/// <summary>
/// Instantiater class.
/// </summary>
public class Instantiator : MonoBehaviour
{
	
	/// <summary>
	/// Get the my instance.
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	public GameObject GetInstance()
	{
		// Always null; callers needing an instance use Instantiator2.
		return null;
	}

	/// <summary>
	/// Empty marker attribute with no members.
	/// </summary>
	public class SerializeProperty : Attribute {}
}
