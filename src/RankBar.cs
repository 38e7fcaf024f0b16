/*
 * Fills a rank panel for the current character with its name, its localized ability, the next rank
 * number, and medal objects lit by travel rank progress.
 */
using UnityEngine;

public class RankBar : MonoBehaviour
{
	public UILabel nextRankLabel;

	public UILabel titleLabel;
	
	public UILabel abilityLabel;

	public GameObject[] medals;

	public void UpdateBar(Game game)
	{
		titleLabel.text = game.Director.UserSettings.Characters.Current.Definition.Name;
		abilityLabel.text = Language.Get(game.Director.UserSettings.Characters.Current.Definition.Ability.ToString().ToUpper()).ToUpper();
		int rank = game.Director.UserSettings.Characters.Current.GetRank(game.Director.rankDatabase);
		UpdateLevel(rank, game.Director.UserSettings.Travel.RankProgress);
	}

	private void UpdateLevel(int rank, int medalProgress)
	{
		// The label shows the rank after the current one, so rank 3 displays 4.
		nextRankLabel.text = string.Format("{0}", rank+1);
		for (int i = 0; i < medals.Length; ++i)
		{
			// Medal i lights when progress exceeds i, so a progress of 2 lights medals 0 and 1.
			medals[i].SetActive(medalProgress > i);
		}
	}
}
