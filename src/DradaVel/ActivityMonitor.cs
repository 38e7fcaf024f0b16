namespace DradaVel
{
	/// <summary>
	/// Follows what the app is doing. The app's run is the first activity, started when the monitor
	/// is first used; the loader records in it what the load ended with.
	/// </summary>
	public class ActivityMonitor
	{
		public class ActivityData
		{
			public DradaVel.Request.Request Response { get; private set; }

			public static ActivityData Create(DradaVel.Request.Request response)
			{
				ActivityData data = new ActivityData();
				data.Response = response;
				return data;
			}
		}

		public class Activity
		{
			public ActivityData ConfigData { get; set; }
		}

		private static ActivityMonitor instance;

		public static ActivityMonitor Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ActivityMonitor();
					instance.ActiveActivity = new Activity();
				}
				return instance;
			}
		}

		public Activity ActiveActivity { get; private set; }
	}
}
