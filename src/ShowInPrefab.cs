using System;

/// <summary>
/// Marks a public property of a MonoBehaviour that Instantiator2 publishes, so an instantiated
/// prefab can take its value from the instantiator's JSON parameters.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
public class ShowInPrefab : Attribute
{
}
