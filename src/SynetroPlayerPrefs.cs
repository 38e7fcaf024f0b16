using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's saved values, kept in PlayerPrefs. A secured string is stored as a keyed SHA-256
/// check of its key and value followed by the value, so a value edited by hand in the prefs file,
/// or copied under another key, no longer matches its check and reads as the caller's default.
/// </summary>
public static class SynetroPlayerPrefs
{
	const int CHECK_LENGTH = 64;
	static readonly byte[] CheckKey = Encoding.UTF8.GetBytes("SynetroPlayerPrefs.SecuredString");

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static string GetSecuredString(string key, string defaultValue)
	{
		if (!PlayerPrefs.HasKey(key))
		{
			return defaultValue;
		}
		string stored = PlayerPrefs.GetString(key);
		if (stored.Length < CHECK_LENGTH)
		{
			return defaultValue;
		}
		string value = stored.Substring(CHECK_LENGTH);
		return stored.Substring(0, CHECK_LENGTH) == Check(key, value) ? value : defaultValue;
	}

	public static void SetSecuredString(string key, string value)
	{
		PlayerPrefs.SetString(key, Check(key, value) + value);
	}

	static string Check(string key, string value)
	{
		using (HMACSHA256 hmac = new HMACSHA256(CheckKey))
		{
			byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(key + "\n" + value));
			return BitConverter.ToString(hash).Replace("-", string.Empty);
		}
	}
}
