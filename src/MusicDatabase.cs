using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The music of the game: the menu theme, a character's own menu theme where it has one, and the
/// music of a run.
/// </summary>
public class MusicDatabase : MonoBehaviour
{
	[Serializable]
	public class CharacterMusic
	{
		public string Name;
		public AudioClip Clip;
	}

	public AudioClip menu;
	public AudioClip game;
	public List<CharacterMusic> characterMenu = new List<CharacterMusic>();

	/// <summary>
	/// The menu theme of the named character, or the plain menu theme when it has none.
	/// </summary>
	public AudioClip GetMenuMusic(string characterName)
	{
		if (!string.IsNullOrEmpty(characterName) && characterMenu != null)
		{
			for (int i = 0; i < characterMenu.Count; i++)
			{
				if (characterMenu[i].Name == characterName && characterMenu[i].Clip != null)
				{
					return characterMenu[i].Clip;
				}
			}
		}
		return menu;
	}
}
