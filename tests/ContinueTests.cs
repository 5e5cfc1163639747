/*
 * Checks both ways on after a hit on the plane brings state 7: a plain touch resumes play in state
 * 1, while touching rectVideo gives three special shots and leaves state 3.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace Pacific_Wings.Tests
{
	public class ContinueTests
	{
		[Fact]
		public void ATouchContinuesAndTheVideoButtonGivesThreeSpecialShotsAndPauses()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.NewGame();
				game.ShootPlane();
				game.StepUntil(() => game.State != 6);
				Assert.Equal(7, game.State);
				Assert.Equal(1, game.Get<int>("lives"));
				game.Touch(default);
				Assert.Equal(0, game.Game.player.specialShot);
				game.StepUntil(() => game.State == 1);

				game.ShootPlane();
				game.StepUntil(() => game.State != 6);
				Assert.Equal(7, game.State);
				// The ad stub only prints, so console output is captured to see that an
				// interstitial was shown.
				var output = new StringWriter();
				Console.SetOut(output);
				game.Touch(game.Get<Rectangle>("rectVideo").Center.ToVector2());
				Assert.Contains("ad: interstitial shown", output.ToString());
				Assert.Equal(3, game.Game.player.specialShot);
				Assert.Equal(3, game.State);
			});
		}
	}
}
