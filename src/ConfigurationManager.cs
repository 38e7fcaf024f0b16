using System;

/// <summary>
/// Holds the game's Configuration: the default one shipped with the game, replaced whenever a
/// newer one arrives (ConfigurationUpdated tells the listeners).
/// </summary>
public class ConfigurationManager
{
	public event Action<Configuration> ConfigurationUpdated;

	public Configuration Config { get; private set; }

	/// <summary>
	/// defaultConfiguration is the configuration JSON; null or empty gives the plain defaults.
	/// </summary>
	public ConfigurationManager(string defaultConfiguration)
	{
		Config = Parse(defaultConfiguration);
	}

	public void UpdateConfiguration(string json)
	{
		Config = Parse(json);

		if (ConfigurationUpdated != null)
		{
			ConfigurationUpdated(Config);
		}
	}

	static Configuration Parse(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return new Configuration();
		}
		return JsonSerializer.HashtableToObject<Configuration>(json.hashtableFromJson());
	}
}
