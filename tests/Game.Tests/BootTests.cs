using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
	// J1: the first scene holds 1.5 s of frames, then asks for the loading scene.
	[Fact]
	public void FirstSceneLoadsTheLoadingSceneAfterOneAndAHalfSeconds()
	{
		TestSetup.ResetPlayer();
		Boot.Start();
		List<string> errors = new List<string>();
		Application.RegisterLogCallback(delegate(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Error)
				errors.Add(condition);
		});
		StringWriter output = new StringWriter();

		Boot.Command("wait 1.4", output);
		Assert.Empty(errors);
		Boot.Command("wait 0.2", output);

		Assert.Contains(errors, e => e.Contains("'LoadingScene'"));
		Boot.Command("screen", output);
		Assert.Contains("LoadingFirst", output.ToString());
	}
}
