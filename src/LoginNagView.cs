/*
 * A login nag overlay. Initialize stores the game and creates a manually stepped fiber. Show
 * resets finished, plays a sound, saves settings, starts FlowLogic on the fiber and hides the
 * continue prompt, and Update steps the fiber each frame. Closing or logging in ends the view
 * once, and login then hands off to the main menu's Facebook login.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class LoginNagView : View, IGameView
{
	public Instantiator2 background;
	
	#region FIELDS

	private bool finished;
	private Fibers.Fiber flowFiber;
	private Game game;
	
	#endregion FIELDS

	#region METHODS
	
	/// <summary>
	/// Same key as in LoginPrizeView, so both views share one stored flag.
	/// </summary>
	private static string PREFS_LOGIN_PRIZE_RECEIVED = "LoginPrizeReceived";

	private void CloseClicked(UIEvent e)
	{ 
		EndView();
	}
	
	private void EndView()
	{
		// The guard makes repeated clicks terminate the fiber only once.
		if(!this.finished)
		{
			this.finished = true;
			this.flowFiber.Terminate();
		}
	}
	
	private System.Collections.IEnumerator FlowLogic()
	{
		// Show already refreshed the input groups; they are refreshed again after 0.3 seconds.
		yield return FiberHelper.Wait(0.3f);	
		ControllerInputManager.Instance.RefreshGroups();
	}
	
	public void Initialize(GameMenu gameMenu)
	{
		game = gameMenu.Game;
	    // In the Manual bucket the fiber advances only when Update calls Step.
	    flowFiber = new Fibers.Fiber(Fibers.FiberBucket.Manual);
	}
	
	private void LoginClicked(UIEvent e)
	{
		if(!this.finished)
		{
			// The view is ended before the login handler runs.
			EndView();
			game.GameMenu.GetView<MainMenuView>().FacebookLoginClicked(e);	
		}
		
		
	}
	
	public void Show()
	{
		finished = false;
		game.Director.Sounds.openGearLoop.Play();
		game.SaveUserSettings();
		flowFiber.Start(FlowLogic());
		ControllerInputManager.Instance.RefreshGroups();
		this.background.GetInstanceAs<CelebrationBackground>().UpdateUI(CelebrationBackground.TabToContinueState.Hidden);
	}

	void Update() 
	{
		// The fiber is null until Initialize runs.
		if(flowFiber != null) 
		{
			flowFiber.Step();
		}
	}
	
	#endregion // METHODS

	#region PROPERTIES


	public bool Finished {
		get {
			return this.finished;
		}
	}
	
	public static bool PersistedLoginPriceReceived {
		get {
			return SynetroPlayerPrefs.GetBool(PREFS_LOGIN_PRIZE_RECEIVED, false);
		}
		set {
			SynetroPlayerPrefs.SetBool(PREFS_LOGIN_PRIZE_RECEIVED, value);
		}
	}
	#endregion // PROPERTIES

}
