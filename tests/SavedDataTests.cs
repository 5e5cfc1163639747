/*
 * Checks what outlives a restart: the high score table with its names and the sound and music
 * options. A second GameDriver in the same test builds a new game, so it sees only what the first
 * one saved, while Play clears the store only before each test.
 */
using System;
using System.IO;
using Xunit;

namespace Pacific_Wings.Tests
{
	public class SavedDataTests
	{
		/// <summary>
		/// Ends a game at the given points by hitting the plane with no lives left, then answers
		/// the name dialog from console input: an empty answer is end of input, which cancels, and
		/// "Bob\n" enters Bob.
		/// </summary>
		static void GameOver(GameDriver game, long points, string answer)
		{
			game.NewGame();
			game.Set("points", points);
			game.Set("lives", 0);
			game.ShootPlane();
			game.StepUntil(() => game.State == 4);
			Console.SetIn(new StringReader(answer));
			game.Touch(default);
			Assert.Equal(0, game.State);
		}

		[Fact]
		public void AHighScoreNameIsEnteredSavedInItsPlaceAndShownAfterARestart()
		{
			GameDriver.Play(() =>
			{
				using (var game = new GameDriver())
				{
					GameOver(game, 500, "");
					// A cancelled entry leaves the 500 points out of the table.
					Assert.Equal(0, game.Get<HighScoreData>("hiscore_normal").Score[0]);
					game.Touch(default);
					GameOver(game, 500, "Bob\n");
				}
				using (var game = new GameDriver())
				{
					var table = game.Get<HighScoreData>("hiscore_normal");
					Assert.Equal(("Bob", 500L), (table.PlayerName[0], table.Score[0]));
					game.Touch(default);
					GameOver(game, 1200, "Ace\n");
					Assert.Equal(new[] { "Ace", "Bob" }, table.PlayerName[..2]);
					// The table stays sorted highest first: 1200 goes in above 500, and the empty
					// third place keeps 0.
					Assert.Equal(new[] { 1200L, 500L, 0L }, table.Score[..3]);
					Assert.Equal("Ace", game.Get<string>("lastHighscoreName"));
				}
			});
		}

		[Fact]
		public void SoundAndMusicOptionsAreSavedAndRestoredAtTheNextStart()
		{
			GameDriver.Play(() =>
			{
				using (var game = new GameDriver())
				{
					Assert.True(game.Get<bool>("mSound"));
					Assert.True(game.Get<bool>("mMusic"));
					game.Touch(default);
					// Main menu item 1 opens options, where items 0 and 1 switch sound and music
					// off from their starting on.
					game.TouchMenu(1);
					game.TouchMenu(0);
					game.TouchMenu(1);
					Assert.False(game.Get<bool>("mSound"));
					Assert.False(game.Get<bool>("mMusic"));
				}
				using (var game = new GameDriver())
				{
					Assert.False(game.Get<bool>("mSound"));
					Assert.False(game.Get<bool>("mMusic"));
				}
			});
		}
	}
}
