/*
 * CreateAsset returns default(T) for any T, which is null for reference types.
 */
using UnityEngine;

public class ScriptableObjectUtility {
	public static T CreateAsset<T>()
	{
        return default(T);
	}
}
