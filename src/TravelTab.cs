/*
 * Builds the travel map inside a main-menu tab and moves a marker along it to the player's travel
 * progress. OnInitialize parents the map pivot under the scroll panel, and CreateMap instantiates
 * the world, one dot per character and per theme, and sizes the scroll content. While the main
 * menu is active, a change in progress raises the tab badge. When the tab is shown, UpdateMap
 * refreshes every dot, then either places the marker directly or starts a Fiber that walks it dot
 * by dot from the last progress the tab displayed. Marker positions are computed by
 * UpdateDotsAndGetPosition, which also sets each dot's state for the given progress.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class TravelTab : MainMenuTab {
	
	public Transform mapPivot;
	public Transform marker;
	public UIScrollableHorizontalPanelBase scrollPanel;
	public TravelDefaultTheme defaultTheme;
	
	public AnimationCurve nodeDotBounceCurve;
	public AnimationCurve moveMarkerCurve;
	
	/// <summary>
	/// Set by MarkChanged; CelebrateUnlockedTheme reads it the next time the tab is shown and then
	/// clears it.
	/// </summary>
	private TravelTheme unlockedTheme;
	
	private TravelWorld travelWorld;
	private List<TravelThemeDot> themes;
	private List<TravelCharacterDot> characters;
	
	private bool showBadge;
	/// <summary>
	/// Last progress seen by HandleTravelOnProgress, used only to decide whether to raise the
	/// badge.
	/// </summary>
	private int previousProgress;
	private bool wasChanged;
	
	private Game game;
	
	/// <summary>
	/// The running marker animation; AnimateMarker terminates it before starting a new one.
	/// </summary>
	private Fiber fiber;
	/// <summary>
	/// Transforms of the character and theme dots in creation order: each character dot is followed
	/// by its theme dots.
	/// </summary>
	private List<Transform> dots;
	/// <summary>
	/// Last progress the marker was animated to, so the next animation starts from there instead of
	/// from zero.
	/// </summary>
	private int previousSeenProgress;

	#region Map Animation Fiber

	private IEnumerator AnimateMapMarker(int sourceProgress, int destProgress) {
		// Registers UpdateDots to run on fiber exit, so dots and marker settle on the current
		// progress.
		yield return new Fiber.OnExit(delegate { UpdateDots(); });

		Vector3 source = new Vector3(0, 0, 0);
		Vector3 dest = new Vector3(0, 0, 0);
		TravelNodeDot destinationDot;
		// The marker is first placed at the destination so ScrollToMarker centres the view on the
		// end point. It then jumps back to the source before the steps play.
		UpdateDots(destProgress, ref source, ref dest, out destinationDot);
		marker.localPosition = source;
		ScrollToMarker();

		UpdateDots(sourceProgress, ref source, ref dest, out destinationDot);
		marker.localPosition = source;

		yield return FiberHelper.Wait(0.3f);

		//Animate
		float totalAnimateTime = 1f;
		// One second is spread over all steps; for example 3 to 7 gives 0.25 s per step. If
		// destProgress is below sourceProgress the loop runs zero times and only the exit handler
		// moves the marker.
		float timeForEveryDot = totalAnimateTime/(destProgress - sourceProgress);
		for (int dotNo = sourceProgress; dotNo < destProgress; dotNo++) {
			UpdateDots(dotNo, ref source, ref dest, out destinationDot);
			source.z -= 1f;
			dest.z -= 1f;

			yield return FiberAnimations.MoveLocalTransform(marker, source, dest, moveMarkerCurve, timeForEveryDot);
			// The destination dot bounces only after the marker's move onto it has finished.
			if (destinationDot != null) destinationDot.Animate(nodeDotBounceCurve);
		}
	}

	private void AnimateMarker() {
		// With no new progress, the marker is placed and scrolled to without animation.
		if (previousSeenProgress == game.Director.UserSettings.Travel.Progress) {
			UpdateDots();
			ScrollToMarker();
		}
		else {
			int sourceProgress = previousSeenProgress;
			int destProgress = game.Director.UserSettings.Travel.Progress;
			// Progress is recorded as seen before the fiber starts, so a later call does not
			// replay the same walk.
			previousSeenProgress = game.Director.UserSettings.Travel.Progress;
			//if fiber is active, terminate it.
			if (fiber != null) {
				fiber.Terminate();
				fiber = null;
			}

			fiber = new Fiber(AnimateMapMarker(sourceProgress, destProgress));
		}		
	}
	#endregion

	protected override bool BadgeShouldBeShown() {
		return showBadge;
	}

	private void CelebrateUnlockedTheme() {
		if (unlockedTheme != null) {
			TravelThemeDot themeDot = GetThemeDotFromTheme(unlockedTheme);
			if (themeDot != null) {
				themeDot.StartCelebration();
			}

			// Cleared even when no dot matches, so the celebration is attempted only once per
			// unlock.
			unlockedTheme = null;
		}
	}

	private void CharacterBuyButtonClicked(TravelCharacterDot character) {
		CharacterDefinition characterDefinition = game.Director.characterDatabase.GetCharacterFromType(character.TravelCharacter.CharacterType);

		GameStateMainMenu mainMenu = game.GetGameState<GameStateMainMenu>(Game.State.MainMenu);
		mainMenu.FocusCharacter(characterDefinition);
		
		MainMenuView mainMenuView = game.GameMenu.GetView<MainMenuView>();
		// FocusCharacter runs before ShowTab, and the characters tab is told to skip its own focus
		// step on that next show.
		mainMenuView.tabs.GetTab<MainMenuCharactersTab>().DisableFocusCharacterOnNextTabShown();
		mainMenuView.tabs.ShowTab("Characters");
	}

	private void CreateCharacterThemes(TravelCharacter character, TravelCharacterDot characterDot) {
		for (int i = 0; i < character.Themes.Count; i++) {
			TravelTheme theme = character.Themes[i];

			// Automatic instance creation on the theme's Instantiator2 is turned off, and the
			// instance is taken from it. The instance is then registered in themes, in dots and on
			// its character dot.
			Instantiator2 instantiator2 = theme.dot.GetComponent<Instantiator2>();
			instantiator2.DisableAutomaticInstanceCreation = true;
			TravelThemeDot instance = instantiator2.GetInstanceAs<TravelThemeDot>();
			instance.Initialize(game, theme);
			themes.Add(instance);
			dots.Add(instance.transform);
			characterDot.AddThemeDot(instance);
		}
	}

	private void CreateMap() {
		//add travel world instance to map
		GameObject travelWorldGo = (GameObject)Instantiate(game.Director.travelWorld.gameObject);
		travelWorld = travelWorldGo.GetComponent<TravelWorld>();
		// The end spline mesh is rebuilt on the fresh instance before it is parented under the
		// map.
		if (travelWorld.endSpline != null) {
			travelWorld.endSpline.UpdateMesh();
		}
		
		travelWorldGo.transform.parent = mapPivot;
		travelWorldGo.transform.localPosition = Vector3.zero;

		//create character dots
		for (int characterNumber = 0; characterNumber < travelWorld.Characters.Count; characterNumber++) {
			TravelCharacter character = travelWorld.Characters[characterNumber];

			//Hack to instantiate to character dot
			Instantiator2 instantiator2 = character.dot.GetComponent<Instantiator2>();
			instantiator2.DisableAutomaticInstanceCreation = true;
			TravelCharacterDot instance = instantiator2.GetInstanceAs<TravelCharacterDot>();
			instance.Initialize(game, character, CharacterBuyButtonClicked);
			characters.Add(instance);
			dots.Add(instance.transform);
			CreateCharacterThemes(character, instance);
		}

		// The bounds corners are converted into mapPivot space and the world is shifted so its
		// bottom-left corner sits at the origin. With unit scale, bounds of 20x10 centred at (4,2)
		// give worldA (-6,-3), a world offset of (6,3) and a content size of 20x10.
		Vector2 worldSizeHalf = travelWorld.bounds.size * 0.5f;
		Vector3 worldA = mapPivot.InverseTransformPoint(travelWorld.bounds.transform.TransformPoint(new Vector3(-worldSizeHalf.x, -worldSizeHalf.y, 0)));
		Vector3 worldB = mapPivot.InverseTransformPoint(travelWorld.bounds.transform.TransformPoint(new Vector3(worldSizeHalf.x, worldSizeHalf.y, 0)));

		worldA.z = 0; worldB.z = 0;
		Vector3 contentSize = (worldB - worldA);
		travelWorldGo.transform.localPosition = -worldA;
		scrollPanel.SetTotalContentSize(contentSize.x, contentSize.y);
	}

	private TravelNodeDot GetLastNode() {
		// Fallback node when no character reports one for a progress value; it requires at least
		// one character.
		return characters[characters.Count-1].GetLastNode();
	}

	private TravelThemeDot GetThemeDotFromTheme(TravelTheme theme) {
		for (int i = 0; i < themes.Count; i++) {
			// Matches by reference to the TravelTheme object, not by theme type.
			if (themes[i].TravelTheme == theme) {
				return themes[i];
			}
		}

		return null;
	}



	private void HandleTravelOnProgress(TravelManager travel) {
		// Only a real change of progress marks the tab changed and shows the badge.
		if (travel.Progress != previousProgress) {
			previousProgress = travel.Progress;
			MarkChanged(null);

			showBadge = true;
			UpdateBadge();
		}
	}

	protected override void MainMenuEnter() {
		game.Director.UserSettings.Travel.OnProgress += HandleTravelOnProgress;
		// The direct call catches progress that changed while the tab was outside the main menu.
		HandleTravelOnProgress(game.Director.UserSettings.Travel);
	}

	protected override void MainMenuExit() {
		game.Director.UserSettings.Travel.OnProgress -= HandleTravelOnProgress;
	}

	public void MarkChanged(TravelTheme unlockedTheme) {
		wasChanged = true;
		this.unlockedTheme = unlockedTheme;
	}

	protected override void OnInitialize(Game game) {
		this.game = game;
		transform.localPosition = new Vector3(0, 0, 0);

		// The pivot is reparented under the scroll root so that scrolling moves the map.
		mapPivot.parent = scrollPanel.ScrollRoot;
		mapPivot.localPosition = new Vector3(0, 0, -0.25f);
		defaultTheme.Initialize(game, ThemeManager.DefaultTheme);

		characters = new List<TravelCharacterDot>();
		themes = new List<TravelThemeDot>();
		dots = new List<Transform>();

		// Both progress fields start at the current value, so the first show places the marker
		// without animating from zero.
		wasChanged = true;
		CreateMap();

		showBadge = false;
		previousProgress = game.Director.UserSettings.Travel.Progress;
		previousSeenProgress = game.Director.UserSettings.Travel.Progress;
	}

	private void ScrollToMarker() {
		// Negating the marker position and adding half the panel width puts the marker at the
		// horizontal centre. For example, marker x 30 with panel width 10 gives scroll x -25.
		// Vertical scroll is forced to 0.
		Vector2 scrollPos = -marker.localPosition;
		scrollPos.x += scrollPanel.size.x * 0.5f;
		scrollPos.y = 0;
		scrollPanel.SetScroll(scrollPos);
	}

	private void TabHidden() {
		if (fiber != null) {
			fiber.Terminate();
		}
	}

	private void TabShown() {
		// Dots are refreshed and the marker started before the celebration and badge reset.
		UpdateMap();
		defaultTheme.UpdateUI();
		wasChanged = false;
		CelebrateUnlockedTheme();

		showBadge = false;
		UpdateBadge();
	}

	#region Map Updating

	private void UpdateDots() {
		TravelNodeDot destinationDot;
		marker.localPosition = UpdateDotsAndGetPosition(game.Director.UserSettings.Travel.Progress, out destinationDot);
	}

	private void UpdateDots(int progress, ref Vector3 fromPosition, ref Vector3 toPosition, out TravelNodeDot destinationNode) {
		// The destination is computed first to obtain its node. The source call runs last, so the
		// dots are left showing the source progress while the marker moves.
		toPosition = UpdateDotsAndGetPosition(progress+1, out destinationNode);

		TravelNodeDot _;
		fromPosition = UpdateDotsAndGetPosition(progress, out _);
	}

	/// <summary>
	/// Each character's UpdateDotUI advances the shared dotIndex and may report the node matching
	/// progress; the last non-null report wins. The result adds the world's offset inside mapPivot
	/// to the node's local position.
	/// </summary>
	private Vector3 UpdateDotsAndGetPosition(int progress, out TravelNodeDot node) {
		node = null;

		// dotIndex is threaded through all characters in order, so each one continues from
		// where the previous one stopped.
		int dotIndex = 0;
		for (int i = 0; i < characters.Count; i++) {
			TravelNodeDot currentNodeDot;
			characters[i].UpdateDotUI(travelWorld, ref dotIndex, progress, out currentNodeDot);
			if (currentNodeDot != null) {
				node = currentNodeDot;
			}
		}

		if (node == null) node = GetLastNode();

		return node.transform.localPosition + travelWorld.transform.localPosition;
	}

	#region UpdateMap

	private void UpdateMap() {
		for (int i = 0; i < characters.Count; i++) {
			characters[i].UpdateUI(travelWorld);
		}

		for (int i = 0; i < themes.Count; i++) {
			themes[i].UpdateUI(travelWorld);
		}

		AnimateMarker();
	} 
	#endregion

	#endregion
}
