using System.Reflection;
using UnityEngine;

/// <summary>
/// A property published by Instantiator2, with the component that holds it.
/// </summary>
public class ComponentPropertyInfo
{
	public MonoBehaviour component;
	public PropertyInfo propertyInfo;
}
