// Stand-in for Unity's GUISkin: a named look for the immediate-mode GUI; nothing is drawn.
namespace UnityEngine
{
	public sealed class GUISkin : Object
	{
	}
}
