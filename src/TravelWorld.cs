/*
 * Describes the travel map as an ordered list of characters, each with ranked themes, and converts
 * ranks into progress steps. Each character contributes EndRank - StartRank - Themes.Count - 1
 * steps. A character's first step is the sum of the contributions of earlier characters, and its
 * theme at index j sits at that base + Rank - (j + 1). GetMission, IsCharacterUnlocked and
 * IsThemeUnlocked share this numbering. The component also runs in edit mode.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class TravelWorld : MonoBehaviour {

	public List<TravelCharacter> Characters;
	public GameObject CharacterDotPrefab;
	public GameObject ThemeDotPrefab;
	public Material splineMaterial;


	public GameObject ThemeNodeDotPrefab;

	public TravelSpline endSpline;
	public UIContainer bounds;
	public MeshFilter mapMesh;
	public MeshFilter mapMeshFolded;
	public MeshFilter mapMeshShadow;


	private TravelCharacter GetCharacterFromTheme(TravelTheme theme) {
		for (int i = 0; i < Characters.Count; ++i) {
			if (Characters[i].ContainsTheme(theme)) {
				return Characters[i];
			}
		}

		return null;
	}

	public int GetMaxProgress() {
		int totalQuestionMarks = 0;
		for (int characterIndex = 0; characterIndex < Characters.Count; characterIndex++) {
			TravelCharacter character = Characters[characterIndex];

			// Every character but the last adds its full contribution. The last character, when it
			// has themes, counts only up to its final theme: StartRank 20 with theme ranks 24 and
			// 28 adds 28 - 20 - 2 = 6.
			if (characterIndex != Characters.Count - 1 || character.Themes.Count == 0) {
				totalQuestionMarks += character.EndRank - character.StartRank - character.Themes.Count - 1;
			} else {
				totalQuestionMarks +=  character.Themes[character.Themes.Count-1].Rank - character.StartRank - character.Themes.Count;
			}
		}

		return totalQuestionMarks;
	}

	public MissionDefinition GetMission(int progress) {
		int currentProgress = 0;
		for (int characterIndex = 0; characterIndex < Characters.Count; characterIndex++) {
			TravelCharacter character = Characters[characterIndex];
			
			int characterRank = currentProgress;
			if (progress == characterRank) {
				return GetMissionDefinitionFromID("BuyCharacter," + character.CharacterType);
			}

			for (int themeIndex = 0; themeIndex < character.Themes.Count; themeIndex++) {
				TravelTheme theme = character.Themes[themeIndex];
				
				// For example, with base 7 and themes ranked 3 and 7, the themes sit at steps 7 +
				// 3 - 1 = 9 and 7 + 7 - 2 = 12.
				int themeRank = currentProgress + theme.Rank - (themeIndex + 1);
				if (themeRank == progress) {
					return GetMissionDefinitionFromID("BuyTheme," + theme.ThemeType);
				}
			}

			currentProgress += character.EndRank - character.StartRank - character.Themes.Count - 1;
		}

		return null;
	}

	public MissionDefinition GetMissionDefinitionFromID(string id) {
		// Data is the text after the first comma, as in "BuyTheme,Rio". Ids with neither prefix
		// return null.
		if (id.StartsWith("BuyCharacter")) {
			string[] idParts = id.Split(',');

			return new MissionDefinition {
				ID = id,
				Goal = 1,
				acrossSessions = true,
				Reward = 1,
				Objective = GameEventType.BuyCharacter,
				Data = idParts[1],
				Order = 1
			};
		}

		if (id.StartsWith("BuyTheme")) {
			string[] idParts = id.Split(',');

			return new MissionDefinition {
				ID = id,
				Goal = 1,
				acrossSessions = true,
				Reward = 1,
				Objective = GameEventType.BuyTheme,
				Data = idParts[1],
				Order = 1
			};
		}

		return null;
	}

	private TravelTheme GetThemeFromRank(TravelCharacter travelCharacter, int rank) {
		for (int i = 0; i < travelCharacter.Themes.Count; ++i) {
			if (travelCharacter.Themes[i].Rank == rank) {
				return travelCharacter.Themes[i];
			}
		}

		return null;
	}

	private TravelCharacter GetTravelCharacterFromCharacter(Character character) {
		for (int i = 0; i < Characters.Count; ++i) {
			// Matches through the character's skin model type rather than the definition itself.
			if (Characters[i].CharacterType == character.Definition.SkinModel.characterType) {
				return Characters[i];
			}
		}

		return null;
	}

	public bool IsCharacterUnlocked(TravelManager travelManager, TravelCharacter characterToTest) {
		int progress = travelManager.Progress;

		int currentProgress = 0;

		for (int i = 0; i < Characters.Count; ++i) {
			TravelCharacter character = Characters[i];

			int amountOfUnlockedThemes = character.EndRank - character.StartRank - character.Themes.Count - 1;

			if (character == characterToTest) {
				// Unlocked once progress reaches the steps of every earlier character, where
				// GetMission offers it. A character not in the list is never unlocked.
				int characterRank = currentProgress;

				return progress >= characterRank;
			}

			currentProgress += amountOfUnlockedThemes;
		}

		return false;
	}

	public bool IsThemeUnlocked(TravelManager travelManager, TravelTheme theme, out TravelCharacter travelCharacter) {
		// A theme that belongs to no character is reported as locked, with travelCharacter set to
		// null.
		travelCharacter = GetCharacterFromTheme(theme);
		if (travelCharacter != null) {
			int progress = travelManager.Progress;

			int currentProgress = 0;

			for (int i = 0; i < Characters.Count; ++i) {
				TravelCharacter character = Characters[i];

				int amountOfUnlockedThemes = character.EndRank - character.StartRank - character.Themes.Count - 1;

				for (int j = 0; j < character.Themes.Count; ++j) {
					TravelTheme currentTheme = character.Themes[j];
				
					if (currentTheme == theme) {
						int themeRank = currentTheme.Rank - (j + 1) + currentProgress;

						return progress >= themeRank;
					}
				}

				currentProgress += amountOfUnlockedThemes;
			}
		}

		return false;
	}

}
