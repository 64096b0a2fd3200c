using UnityEngine;
using Xunit;

// The start: the host builds the scene and the game opens its main menu.
public class StartTests : GameTest
{
	[Fact]
	public void FirstStartShowsTheMenuWithTheNewPlayerWindowOverIt()
	{
		Start();
		Assert.True(MenuController.instance.MenuOpen);
		string menu = Show("/MenuController/back/buttons");
		foreach (string button in new[] { "Play", "Options", "Capital", "High scores", "Exit" })
			Assert.Contains("\"" + button + "\"", menu);
		Assert.Equal(WindowState.opened, windowNewPlayer.instance.windowState);
		Assert.Contains("New player", Show("/UI_windows/windowNewPlayer"));
	}
}
