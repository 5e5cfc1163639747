/*
 * Checks the first screens: the start in state 0 with level 1 loaded and string resources read,
 * the music that follows, and the main menu's way to credits, options and quitting.
 */
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace Pacific_Wings.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsTitleWithLevelOneAndStringResourcesThenMusic()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				Assert.Equal(0, game.State);
				Assert.Equal(1, game.Get<int>("mLevel"));
				Assert.Equal(36, game.Get<int>("levelHeight"));
				var loader = game.Get<Android.Content.Res.Resources>("loader");
				Assert.Equal("Touch to start", loader.GetText(Resource.String.text_touchtostart));
				Assert.Equal("High scores", loader.GetText(Resource.String.text_highscores));

				// 200 frames of 16 ms, 3.2 s of game time, are enough for the title music to be
				// playing.
				game.Step(200);
				Assert.Equal(MediaState.Playing, MediaPlayer.State);
				Assert.Equal("LongingandConcern", MediaPlayer.Queue.ActiveSong.Name);
			});
		}

		[Fact]
		public void MainMenuOpensCreditsAndOptionsAndQuits()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.Touch(default);
				Assert.Equal(5, game.State);
				game.TouchMenu(2);
				Assert.Equal(14, game.State);
				game.Touch(default);
				Assert.Equal(5, game.State);
				game.TouchMenu(1);
				Assert.Equal(10, game.State);
				// Above its four buttons the options box shows the title screen, as the main menu's does.
				var field = new Color[320 * 480];
				// GetData reads the 320 x 480 target row by row, so index 110 * 320 + 10 is the
				// pixel at x 10, y 110.
				game.Get<RenderTarget2D>("target").GetData(field);
				Assert.Equal(field[110 * 320 + 10], field[110 * 320 + 160]);
				game.TouchMenu(3);
				Assert.Equal(5, game.State);
				// _shouldExit is MonoGame's private flag that Exit sets; options item 3 first
				// returns to the main menu, and item 3 there quits.
				var exiting = typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
				Assert.False((bool)exiting.GetValue(game.Game));
				game.TouchMenu(3);
				Assert.True((bool)exiting.GetValue(game.Game));
			});
		}
	}
}
