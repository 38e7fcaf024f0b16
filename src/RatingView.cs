/*
 * Shows a rating prompt with the current character's skin. Show resets the state, saves the skin
 * model's parent and layer, builds the skin through the skinner and sets the skinner's layer on
 * it. Each of the three buttons records a review result together with the "don't ask again"
 * checkbox, then calls Exit. Exit sets ExitCode and puts the model back. A caller polls Finished
 * until a choice has been made.
 */
using UnityEngine;

public class RatingView : View, IGameView
{
	/// <summary>
	/// A value of -1 means no choice yet. Finished and the guard in Exit both depend on it.
	/// </summary>
	private int exit = -1;
	private bool isChecked;
	private Transform oldTransform;
	private int skinLayer;
	
	private GamePlayerSkin skinModel;

	public ReviewManagerBase.AskForReviewViewResult AskForReviewViewResult { get; private set; }

	public bool DontAskAgainResult { get; private set; }

	public GamePlayerSkinner skinner;
	public GameObject checkButtonSelected;
	public GameObject checkButtonDeselected;

	public int ExitCode
	{
		get
		{
			return exit;
		}
	}

	public bool Finished
	{
		get
		{
			return exit != -1;
		}
	}

	private void DontAskMeAgainClicked(UIEvent e)
	{
		// The checkbox is two objects, and only the one matching the state is shown.
		isChecked = !isChecked;
		checkButtonDeselected.SetActive(!isChecked);
		checkButtonSelected.SetActive(isChecked);
	}

	private void Exit(int exitCode)
	{
		// Only the first exit restores the model, putting it back under the parent saved in Show
		// with an identity local transform and its saved layer.
		if (exit == -1)
		{
			exit = exitCode;
			
			skinModel.transform.parent = oldTransform;
			skinModel.transform.localScale = Vector3.one;
			skinModel.transform.localRotation = Quaternion.identity;
			skinModel.transform.localPosition = Vector3.zero;
			
			SetLayerRecursively(skinModel.transform, skinLayer);
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
	}

	private void Return0Click(UIEvent e)
	{
		AskForReviewViewResult = ReviewManagerBase.AskForReviewViewResult.FIVE_STARS;
		DontAskAgainResult = isChecked;
		Exit(0);
	}
	
	private void Return1Click(UIEvent e)
	{
		AskForReviewViewResult = ReviewManagerBase.AskForReviewViewResult.FOUR_OR_LESS;
		DontAskAgainResult = isChecked;
		Exit(1);
	}
	
	private void Return2Click(UIEvent e)
	{
		AskForReviewViewResult = ReviewManagerBase.AskForReviewViewResult.EXIT;
		DontAskAgainResult = isChecked;
		Exit(2);
	}

	private void SetLayerRecursively(Transform trans, int layer)
	{
		trans.gameObject.layer = layer;
		// Enumerating a Transform yields its direct children, and the recursion covers the rest of
		// the hierarchy.
		foreach(Transform t in trans)
		{
			SetLayerRecursively(t, layer);
		}
	}

	public void Show(UserSettingsManager UserSettings)
	{
		exit = -1;
		isChecked = false;
		skinModel = UserSettings.Characters.Current.Definition.SkinModel;
		skinLayer = skinModel.gameObject.layer;
		oldTransform = skinModel.transform.parent;
		
		skinner.CreateSkin(UserSettings.Characters.Current.Definition);
		
		// Moves the whole skinner hierarchy onto the skinner's own layer. Exit later restores the
		// model's saved layer.
		SetLayerRecursively(skinner.transform, skinner.gameObject.layer);
		
		checkButtonDeselected.SetActive(true);
		checkButtonSelected.SetActive(false);
		// The controller groups are refreshed after the button states change.
		ControllerInputManager.Instance.RefreshGroups();
	}
}
