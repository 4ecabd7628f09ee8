using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheMenuSceneOpensOnItsInfoScreen()
	{
		Game.Start();
		Engine.Run(1);
		Assert.Equal(0, Game.MenuState);
		Assert.True(Game.Shows("Textures/infogame"));
		Assert.Single(Game.Buttons("Buttons/play_entergame"));
	}
}
