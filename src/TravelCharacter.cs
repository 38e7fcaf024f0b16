/*
 * Serializable record of a character's rank range, themes, map dot and splines; ContainsTheme
 * checks membership in Themes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TravelCharacter
{
	public CharacterType CharacterType;
	public int StartRank;
	public int EndRank;
	public List<TravelTheme> Themes;
	public Transform dot;
	public TravelSpline[] splines;

	public bool ContainsTheme (TravelTheme theme)
	{
		return Themes.Contains (theme);
	}
}
