/*
 * Announces missions completed during play, one at a time. GameStarted copies the active missions
 * and subscribes to their progress events. Each mission that becomes complete is queued once and
 * unsubscribed. Update steps a manually driven fiber and, whenever it is idle, starts the
 * slide-in, hold and slide-out sequence for the next queued mission. GameEnded terminates the
 * fiber and detaches the remaining subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class InGameMissionNotification : MonoBehaviour
{

    public Transform pivot;
    public UILabel title;
    public UILabel description;
    public Transform shownPosition;
    public Transform hiddenPosition;

    private List<Mission> activeMissions;
    private Queue<Mission> completedMissions;

	private Game game;

	private Fiber logic;

	public void GameEnded(Game game)
	{
		if (logic != null)
		{
			logic.Terminate();
			foreach (Mission mission in activeMissions)
			{
				mission.ProgressChanged -= HandleItemProgressChanged;
			}
			activeMissions.Clear();
		}
	}

	public void GameStarted(Game game)
	{
		this.game = game;
		activeMissions = new List<Mission>(game.Director.UserSettings.Missions.ActiveMissions);
		foreach (Mission mission in activeMissions)
		{
			mission.ProgressChanged += HandleItemProgressChanged;
		}
		completedMissions = new Queue<Mission>();
	}
	
	private void HandleItemProgressChanged(Mission mission)
	{
		if (mission.IsComplete)
		{
			completedMissions.Enqueue(mission);
			// Unsubscribing here ensures a mission is queued only once, even if its progress fires
			// again.
			mission.ProgressChanged -= HandleItemProgressChanged;
		}
	}
	
	private IEnumerator ShowMissionComplete(Mission mission)
	{
		// The exit action returns the panel to its hidden position even when GameEnded terminates
		// the sequence part way.
		yield return new Fiber.OnExit(() => { pivot.transform.position = hiddenPosition.position; });
		
		game.Director.Sounds.notification.Play();
		title.text = mission.Definition.FormattedTitle(game);
		description.text = mission.Definition.FormattedDescription(game);

		// Each notification takes 0.5 s to slide in, 3.5 s to hold and 0.5 s to slide out, 4.5 s
		// in all.
		yield return FiberAnimations.MoveTransform(pivot, hiddenPosition.position, shownPosition.position, AnimationCurve.EaseInOut(0, 0, 1, 1), .5f);
		yield return new Fiber.Wait(3.5f);
		yield return FiberAnimations.MoveTransform(pivot, shownPosition.position, hiddenPosition.position, AnimationCurve.EaseInOut(0, 0, 1, 1), .5f);

	}
	
	private void Start()
	{
		logic = new Fiber(FiberBucket.Manual);
	}
	
	private void Update()
	{
		// completedMissions is null until GameStarted, so nothing is stepped before a game begins.
		if (completedMissions != null)
		{
			if(logic != null)
			{
				logic.Step();
			}

			// A new notification starts only after the previous sequence has terminated.
			if (logic.IsTerminated && completedMissions.Count > 0)
			{
				logic.Start(ShowMissionComplete(completedMissions.Dequeue()));
			}
		}
	}
}
