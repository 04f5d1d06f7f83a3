// The start scene keeps GlobalData across loads and opens the title with its menu buttons.
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class StartTests : GameTest {
	[Fact]
	public void StartOpensTheTitleMenu () {
		Game.Start();
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType(typeof(GlobalData)));
		string screen = Game.Show("TitleSprite/button0");
		for (int i = 1; i <= 4; i++) Assert.Contains("button0" + i, screen);
	}
}
