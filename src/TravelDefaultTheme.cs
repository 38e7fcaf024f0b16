/*
 * Shows one theme with its icon. Its button travels to that theme, and UpdateUI swaps the button
 * for a you-are-here marker when the theme is current.
 */
using UnityEngine;

public class TravelDefaultTheme : MonoBehaviour
{
    public GameObject travelButton;
    public TravelThemeIcon icon;
    public GameObject youAreHere;

    private Game game;
    private ThemeTypes theme;
    
    public void Initialize(Game game, ThemeTypes theme)
    {
        this.game = game;
        this.theme = theme;

        icon.SetTheme(theme);
    }

    void TravelButtonClicked(UIEvent e)
    {
        game.TravelToTheme(theme);
    }

    public void UpdateUI()
    {
        travelButton.SetActive(theme != ThemeManager.Instance.CurrentTheme);
        youAreHere.SetActive(theme == ThemeManager.Instance.CurrentTheme);
    }
}
