namespace Fibers
{
	/// <summary>
	/// Who steps a fiber.
	/// </summary>
	public enum FiberBucket
	{
		/// <summary>
		/// Only its owner, by calling Step.
		/// </summary>
		Manual,

		/// <summary>
		/// FiberCtrl, once a frame, from the frame after it is started.
		/// </summary>
		Update
	}
}
