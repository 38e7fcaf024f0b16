// Replacement for InControl's AutoDiscover: marks a device profile class that InControl finds
// and registers by itself.
using System;

namespace InControl
{
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public class AutoDiscover : Attribute
	{
	}
}
