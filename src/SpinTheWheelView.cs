using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prize wheel. Its slots are the boards of the wheel's category followed by its blank slots
/// (coins, bucks or tokens). Spin picks one at random, turns the wheel onto it and gives the prize;
/// the next tap closes the view and calls back the opener.
/// </summary>
public class SpinTheWheelView : View, IGameView
{
	/// <summary>
	/// Seconds the wheel turns before it stops on the prize.
	/// </summary>
	public float spinDuration = 3f;

	public int extraTurns = 4;

	public Transform wheel;

	public GameObject spinButton;

	public UILabel prizeLabel;

	private SpinWheelDefinition definition;

	private List<BoardDefinition> boardSlots = new List<BoardDefinition>();

	private Action<SpinTheWheelView> done;

	private Game game;

	private bool spinning;

	private bool spun;

	private bool finished;

	/// <summary>
	/// True once the spin gave a board, so the board lists are to be refreshed.
	/// </summary>
	public bool BoardsWereChanged { get; private set; }

	public bool Finished
	{
		get { return finished; }
	}

	private int SlotCount
	{
		get { return boardSlots.Count + (definition.BlankSlots != null ? definition.BlankSlots.Count : 0); }
	}

	private void CloseClicked(UIEvent e)
	{
		if (spun && !spinning && !finished)
		{
			finished = true;
			if (done != null)
			{
				done(this);
			}
		}
	}

	/// <summary>
	/// Gives the prize of the slot and returns its text.
	/// </summary>
	private string GivePrize(int slot)
	{
		if (slot < boardSlots.Count)
		{
			// A board already owned goes up a level instead.
			BoardManager boards = game.Director.UserSettings.Boards;
			Board board = boards.GetEntityFromDefinition(boardSlots[slot]);
			if (board == null)
			{
				board = boards.Create(boardSlots[slot]);
				game.Director.GameEventManager.FireEvent(GameEventType.BuyBoard);
			}
			else
			{
				board.Level++;
			}
			game.Director.GameEventManager.FireEvent(GameEventType.LevelUpBoard);
			BoardsWereChanged = true;
			return board.Definition.Name;
		}

		SpinWheelSlotDefinition blank = definition.BlankSlots[slot - boardSlots.Count];
		int amount = UnityEngine.Random.Range(blank.AmountMin, blank.AmountMax + 1);
		CurrencyManager currency = game.Director.UserSettings.Currency;
		switch (blank.Prize)
		{
		case DailyEventPrize.Coins:
			currency.Coins += amount;
			return amount.FormatNumber() + " " + Language.Get("COIN_PLURAL");
		case DailyEventPrize.Bucks:
			currency.Diamonds += amount;
			return amount + " " + Language.Get("BUCK_PLURAL");
		default:
			TokenManager tokens = game.Director.UserSettings.Tokens;
			tokens.IncrementToken(blank.PrizeData, amount);
			// A token reads as the character or board it unlocks.
			return string.Format("{0} x{1}", tokens.GetTokenEntityName(tokens.GetTokenDefinition(blank.PrizeData)), amount);
		}
	}

	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	}

	public void Show(Character character, SpinWheelDefinition wheelDefinition, Action<SpinTheWheelView> done)
	{
		definition = wheelDefinition;
		this.done = done;
		finished = false;
		spun = false;
		spinning = false;
		BoardsWereChanged = false;
		boardSlots = string.IsNullOrEmpty(wheelDefinition.Category) ? new List<BoardDefinition>() : game.Director.boardDatabase.GetBoardsInCategory(wheelDefinition.Category);
		prizeLabel.text = string.Empty;
		spinButton.SetActive(true);
		wheel.localRotation = Quaternion.identity;
	}

	private IEnumerator Spin(int slot)
	{
		spinning = true;
		float slotAngle = 360f / SlotCount;
		float endAngle = extraTurns * 360f + slot * slotAngle;
		for (float t = 0f; t < spinDuration; t += Time.deltaTime)
		{
			// Eases out, so the wheel slows down onto the slot.
			float k = 1f - (1f - t / spinDuration) * (1f - t / spinDuration);
			wheel.localRotation = Quaternion.Euler(0f, 0f, -endAngle * k);
			yield return null;
		}
		wheel.localRotation = Quaternion.Euler(0f, 0f, -endAngle);
		prizeLabel.text = GivePrize(slot);
		game.Director.GameEventManager.FireEvent(GameEventType.SpinTheWheel, 1, false, definition.Category);
		game.SaveUserSettings();
		game.Director.Sounds.levelUp.Play();
		spinning = false;
	}

	private void SpinClicked(UIEvent e)
	{
		if (!spun && SlotCount > 0)
		{
			spun = true;
			spinButton.SetActive(false);
			FiberCtrl.Pool.Run(Spin(UnityEngine.Random.Range(0, SlotCount)));
		}
	}
}
