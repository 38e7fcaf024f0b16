using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Talks to the game's server: registers this device and makes the calls that need only the device
/// (ad reports and priorities, the asset bundle list). The server's address is the GAME_SERVER_URL
/// setting, this machine by default. Every call answers a frame later, as a request over the
/// network does.
/// </summary>
public abstract class CloudClientBase
{
	private const string PREFS_DEVICE_ID = "CloudClientDeviceId";
	private const string DEFAULT_SERVER_URL = "http://127.0.0.1:8080/";

	private string serverUrl;

	public CloudDevice CachedDevice { get; private set; }

	public bool HasValidDevice
	{
		get { return CachedDevice != null && !string.IsNullOrEmpty(CachedDevice.DeviceId); }
	}

	protected CloudClientBase()
	{
		serverUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		if (string.IsNullOrEmpty(serverUrl))
		{
			serverUrl = DEFAULT_SERVER_URL;
		}
		if (!serverUrl.EndsWith("/"))
		{
			serverUrl += "/";
		}
		FiberCtrl.Pool.Run(RegisterDeviceCr(), false);
	}

	/// <summary>
	/// Registers the device, or finds it again by the id kept from an earlier run.
	/// </summary>
	private IEnumerator RegisterDeviceCr()
	{
		Hashtable request = new Hashtable();
		request["_id"] = SynetroPlayerPrefs.GetString(PREFS_DEVICE_ID, string.Empty);
		yield return Request("devices/register", request, delegate(object error, Hashtable answer)
		{
			if (error == null)
			{
				CachedDevice = JsonSerializer.HashtableToObject<CloudDevice>((Hashtable)answer["device"]);
				SynetroPlayerPrefs.SetString(PREFS_DEVICE_ID, CachedDevice.DeviceId);
			}
		});
	}

	/// <summary>
	/// Sends the device's push setting and token to the server.
	/// </summary>
	public IEnumerator UpdateRegistrationCr()
	{
		if (HasValidDevice)
		{
			yield return Request("devices/update", JsonSerializer.ObjectToHashtable(CachedDevice), delegate(object error, Hashtable answer)
			{
				if (error == null)
				{
					CachedDevice = JsonSerializer.HashtableToObject<CloudDevice>((Hashtable)answer["device"]);
				}
			});
		}
	}

	public IEnumerator AdsMarkReport(string location, string adType, bool isImpression, string provider, Action<bool> callback)
	{
		Hashtable request = new Hashtable();
		request["deviceId"] = HasValidDevice ? CachedDevice.DeviceId : null;
		request["location"] = location;
		request["type"] = adType;
		request["impression"] = isImpression;
		request["provider"] = provider;
		yield return Request("ads/report", request, delegate(object error, Hashtable answer)
		{
			callback(error == null);
		});
	}

	/// <summary>
	/// The providers to try per ad type and location, best first; empty when the server has none
	/// or can't be reached.
	/// </summary>
	public IEnumerator AdsGetProviderLocationPriority(Action<Dictionary<string, Dictionary<string, List<string>>>> callback)
	{
		Dictionary<string, Dictionary<string, List<string>>> priorities = new Dictionary<string, Dictionary<string, List<string>>>();
		yield return Request("ads/priority", new Hashtable(), delegate(object error, Hashtable answer)
		{
			if (error == null && answer["priorities"] is Hashtable)
			{
				foreach (DictionaryEntry adType in (Hashtable)answer["priorities"])
				{
					Dictionary<string, List<string>> locations = new Dictionary<string, List<string>>();
					foreach (DictionaryEntry location in (Hashtable)adType.Value)
					{
						locations[(string)location.Key] = JsonSerializer.ArrayListToGenericList<string>((ArrayList)location.Value);
					}
					priorities[(string)adType.Key] = locations;
				}
			}
		});
		callback(priorities);
	}

	/// <summary>
	/// The server's asset bundles when its list is newer than version; null bundles otherwise.
	/// </summary>
	public IEnumerator GetAssetBundles(int version, Action<object, int, Dictionary<string, AssetBundleManagerBase.AssetBundleInfo>> callback)
	{
		Hashtable request = new Hashtable();
		request["version"] = version;
		yield return Request("assetbundles", request, delegate(object error, Hashtable answer)
		{
			Dictionary<string, AssetBundleManagerBase.AssetBundleInfo> bundles = null;
			int latestVersion = error == null ? Convert.ToInt32(answer["version"]) : version;
			if (error == null && latestVersion > version && answer["bundles"] is Hashtable)
			{
				bundles = new Dictionary<string, AssetBundleManagerBase.AssetBundleInfo>();
				foreach (DictionaryEntry entry in (Hashtable)answer["bundles"])
				{
					bundles[(string)entry.Key] = JsonSerializer.HashtableToObject<AssetBundleManagerBase.AssetBundleInfo>((Hashtable)entry.Value);
				}
			}
			callback(error, latestVersion, bundles);
		});
	}

	/// <summary>
	/// One call to the server: answers a frame later with an error (null on success) and the answer.
	/// </summary>
	protected IEnumerator Request(string path, Hashtable request, Action<object, Hashtable> callback)
	{
		yield return null;
		Hashtable answer = Servers.GameServer.Call(serverUrl + path, request);
		if (answer == null || answer.ContainsKey("error"))
		{
			callback(answer != null ? answer["error"] : "no answer", answer);
		}
		else
		{
			callback(null, answer);
		}
	}
}
