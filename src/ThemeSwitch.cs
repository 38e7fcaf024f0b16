/*
 * Activates only the pivot whose index equals the theme's numeric value, on enable or through
 * Switch, and skips null entries.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ThemeSwitch : MonoBehaviour
{
	public GameObject[] pivots;

	private void OnEnable()
	{
		Switch(ThemeManager.Instance.CurrentTheme);
	}

	public void Switch(ThemeTypes currentTheme)
	{
		int themeIndex = (int)currentTheme;
		if (pivots == null)
		{
			return;
		}
		for (int i = 0; i < pivots.Length; i++)
		{
			if (pivots[i] != null)
			{
				pivots[i].SetActive(i == themeIndex);
			}
		}
	}
}
