using System.Collections;
using UnityEngine;

/// <summary>
/// One character of the main menu carousel (GameStateMainMenu): the character's skin model on its
/// skinner, standing on the player's current board. The character in focus turns to face the
/// camera, the others stand sideways; Move slides a character from one carousel spot to another.
/// </summary>
public class MainMenuCharacter : MonoBehaviour
{
	/// <summary>
	/// Degrees a second the character turns towards its resting direction.
	/// </summary>
	public float turnSpeed = 180f;

	public float focusYaw = 180f;

	public float sideYaw = 90f;

	public GamePlayerSkinner skinner;

	public Transform boardPivot;

	public AnimationCurve moveCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

	private BoardDefinition board;

	private GameObject boardObject;

	private bool isMoving;

	public CharacterDefinition Character { get; private set; }

	public bool IsInFocus { get; set; }

	public void Initialize(CharacterDefinition character, bool isInFocus)
	{
		Character = character;
		IsInFocus = isInFocus;
		skinner.CreateSkin(character);
		ReattachSkin();
		transform.rotation = Quaternion.Euler(0f, isInFocus ? focusYaw : sideYaw, 0f);
	}

	/// <summary>
	/// Slides the character from one spot to another over duration seconds, turning a quarter
	/// when rotate90Deg is set; it ends in focus when intoFocus is set. A character told to
	/// disable at the end leaves the carousel.
	/// </summary>
	public IEnumerator Move(Vector3 from, Vector3 to, float duration, bool intoFocus, bool disableAtEnd, bool rotate90Deg)
	{
		isMoving = true;
		Quaternion startRotation = transform.rotation;
		Quaternion endRotation = rotate90Deg ? startRotation * Quaternion.Euler(0f, 90f, 0f) : startRotation;
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			float k = moveCurve.Evaluate(t / duration);
			transform.position = Vector3.Lerp(from, to, k);
			transform.rotation = Quaternion.Slerp(startRotation, endRotation, k);
			yield return null;
		}
		transform.position = to;
		transform.rotation = endRotation;
		IsInFocus = intoFocus;
		isMoving = false;
		if (disableAtEnd)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Takes the skin model back from a view that borrowed it (rank up, outfit, rating).
	/// </summary>
	public void ReattachSkin()
	{
		GamePlayerSkin skin = Character.SkinModel;
		skin.transform.parent = skinner.transform;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localScale = Vector3.one;
		NGUITools.SetLayer(skin.gameObject, gameObject.layer);
		skin.gameObject.SetActive(true);
	}

	/// <summary>
	/// Called when the carousel has put the character on its spot: it stops any turn in progress
	/// and rests in its direction.
	/// </summary>
	public void Repositioned()
	{
		isMoving = false;
		transform.rotation = Quaternion.Euler(0f, IsInFocus ? focusYaw : sideYaw, 0f);
	}

	/// <summary>
	/// One frame of the menu: a character not moving turns towards its resting direction.
	/// </summary>
	public void Step()
	{
		if (!isMoving && gameObject.activeSelf)
		{
			Quaternion rest = Quaternion.Euler(0f, IsInFocus ? focusYaw : sideYaw, 0f);
			transform.rotation = Quaternion.RotateTowards(transform.rotation, rest, turnSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Puts a copy of the board's model under the character; the same board is kept.
	/// </summary>
	public void UpdateBoard(BoardDefinition board)
	{
		if (board == this.board && boardObject != null)
		{
			return;
		}
		this.board = board;
		if (boardObject != null)
		{
			Destroy(boardObject);
			boardObject = null;
		}
		if (board != null && board.prefab != null)
		{
			boardObject = (GameObject)Instantiate(board.prefab);
			boardObject.transform.parent = boardPivot;
			boardObject.transform.localPosition = Vector3.zero;
			boardObject.transform.localRotation = Quaternion.identity;
			boardObject.transform.localScale = Vector3.one;
			NGUITools.SetLayer(boardObject, gameObject.layer);
		}
	}
}
