/*
 * Serializable entry for one map theme: its type, rank and dot transform.
 */
using System;
using UnityEngine;

[Serializable]
public class TravelTheme {
	public ThemeTypes ThemeType;
	public int Rank;
	public Transform dot;
}
