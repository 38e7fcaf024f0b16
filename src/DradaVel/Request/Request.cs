namespace DradaVel.Request
{
	/// <summary>
	/// What a finished request answered: when it finished (real time since startup) and the value
	/// it carries.
	/// </summary>
	public class Request
	{
		public float Time { get; private set; }

		public float Value { get; private set; }

		public static Request Createresponse(float time, float value)
		{
			Request response = new Request();
			response.Time = time;
			response.Value = value;
			return response;
		}
	}
}
