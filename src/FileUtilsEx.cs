using System.IO;
using UnityEngine;

/// <summary>
/// Files the game keeps in its save folder.
/// </summary>
public static class FileUtilsEx
{
	/// <summary>
	/// The full path of a file name in Application.persistentDataPath.
	/// </summary>
	public static string MapFile(string fileName)
	{
		return Path.Combine(Application.persistentDataPath, fileName);
	}

	public static bool FileExists(string path)
	{
		return File.Exists(path);
	}
}
