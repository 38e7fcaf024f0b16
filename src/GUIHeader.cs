using System;

/// <summary>
/// A heading the inspector shows above the field it marks, to group the fields that follow.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class GUIHeader : Attribute
{
	public readonly string header;

	public GUIHeader(string header)
	{
		this.header = header;
	}
}
