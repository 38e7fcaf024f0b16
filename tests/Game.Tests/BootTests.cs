using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	// J1: the first scene holds 1.5 s of frames; then LoadingScene's LoadingView loads the Game
	// prefab, shows its progress and tips, starts the game in Intro and goes.
	[Fact]
	public void BootGoesThroughTheLoadingSceneIntoTheGame()
	{
		TestSetup.ResetPlayer();
		Boot.Start();
		StringWriter output = new StringWriter();

		Boot.Command("wait 1.4", output);
		Assert.Equal("LoadingFirst", Application.loadedLevelName);
		Boot.Command("wait 0.4", output);
		Boot.Command("screen", output);
		Assert.Contains("[LoadingScene]\nLoadingView", output.ToString().Replace("\r", ""));
		Assert.Contains(Language.Get("LOG_TO_RECEIVE_BUCKS").Substring(0, 10), output.ToString());
		Assert.True(((LoadingView)Object.FindObjectOfType(typeof(LoadingView))).Progress > 0.3f);

		Boot.Command("wait 3", output);
		Game game = (Game)Object.FindObjectOfType(typeof(Game));
		Assert.False(game.IsLoading);
		Assert.Null(Object.FindObjectOfType(typeof(LoadingView)));
		Assert.Equal(Game.State.Intro, game.CurrentState);
		Assert.NotNull(game.Player);
		Assert.Equal(Language.Get("MISSION_COMPLETE"), UILocalize.localize("MISSION_COMPLETE"));
	}
}
