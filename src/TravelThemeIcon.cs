/*
 * Shows a theme's icon, loading its texture from Resources by enum name and applying a per-theme
 * position offset and scale from static tables. Themes missing from a table get a zero offset or a
 * scale of 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class TravelThemeIcon : MonoBehaviour {
	
	public TextureQuad icon;

	/// <summary>
	/// Only x and y are applied; the icon keeps its own z.
	/// </summary>
	private static Dictionary<ThemeTypes, Vector3> themeOffsets = new Dictionary<ThemeTypes, Vector3> {
		{ThemeTypes.NewYork, new Vector3(0.05632126f,0,0)},
		{ThemeTypes.Rio, new Vector3(0.04404193f,0,0)},
		{ThemeTypes.SF, new Vector3(0.04930449f,-0.05788827f,0)},
		{ThemeTypes.HA, new Vector3(-0.04893006f,-0.06315088f,0)},
		{ThemeTypes.XM, new Vector3(0.05105865f,0.001754045f,0)},
		{ThemeTypes.SHA, new Vector3(0.07386309f,-0.04911733f,0)},
		{ThemeTypes.PAR, new Vector3(0.05311048f,0,0)},
		{ThemeTypes.SYD, new Vector3(0.002950609f,0.01770329f,0)},
		{ThemeTypes.VEGAS, new Vector3(0.03344041f,0.02006435f,0)},
		{ThemeTypes.CAIRO, new Vector3(-0f,-0.01247542f,0)},
		{ThemeTypes.MONTREAL, new Vector3(0.014f,-0.062f,0)},
		{ThemeTypes.HAWAII, new Vector3(-0f,-0.01247542f,0)},
		{ThemeTypes.HAUNTED, new Vector3(-0.027f, -0.015f,0)},
	};

	/// <summary>
	/// Applied to x and y; z is always 1.
	/// </summary>
	private static Dictionary<ThemeTypes, float> themeScales = new Dictionary<ThemeTypes, float> {
		{ThemeTypes.NewYork, 1.0f},
		{ThemeTypes.Rio, 1.0f},
		{ThemeTypes.SF, 1.0f},
		{ThemeTypes.HA, 1.0f},
		{ThemeTypes.XM, 1.0f},
		{ThemeTypes.SHA, 1.0f},
		{ThemeTypes.PAR, 1.0f},
		{ThemeTypes.SYD, 1.0f},
		{ThemeTypes.VEGAS, 1.0f},
		{ThemeTypes.CAIRO, 1.0f},
		{ThemeTypes.MONTREAL, 1.174142f},
		{ThemeTypes.HAWAII, 1.0f},
		{ThemeTypes.HAUNTED, 1.116858f}
	};

	private Vector3 GetIconLocalScale(ThemeTypes theme) {
		float scale;
		if (!themeScales.TryGetValue(theme, out scale)) scale = 1f;
		return new Vector3(scale, scale, 1);
	}

	private Vector3 GetIconPosition(ThemeTypes theme) {
		Vector3 iconOffset;
		if (!themeOffsets.TryGetValue(theme, out iconOffset)) iconOffset = Vector3.zero;
		return iconOffset;
	}

	public void SetTheme(ThemeTypes theme) {
		UpdateIcon(theme);
	}

	private void UpdateIcon(ThemeTypes theme) {
		// For example, ThemeTypes.Rio loads "Textures/UI/Themes/Rio".
		icon.SetTexture(Resources.Load<Texture2D>("Textures/UI/Themes/" + theme.ToString()));
		
		Vector3 iconPosition = GetIconPosition(theme);
		Vector3 myIconPos = icon.transform.localPosition;
		myIconPos.x = iconPosition.x;
		myIconPos.y = iconPosition.y;
		icon.transform.localPosition = myIconPos;
		icon.transform.localScale = GetIconLocalScale(theme);
	}
}
