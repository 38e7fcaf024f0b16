// Stand-in for Unity's Light: keeps its state and lights nothing.
namespace UnityEngine
{
	public sealed class Light : Behaviour
	{
		public int cullingMask = -1;
	}
}
