/*
 * Plays the game by touch on the GameDriver thread and checks its rules: enemies spawned from the
 * level map and their score, the end of a level and of the last level, special shots and game
 * over, the pause menu, a homing enemy and both control modes. Private fields and methods are
 * reached by name, and invincibleTimer is set to double.MaxValue wherever a hit would cut a long
 * wait short.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;

namespace Pacific_Wings.Tests
{
	public class PlayTests
	{
		[Fact]
		public void EnemiesSpawnFromTheObjectLayerAndAShotDownEnemyScoresWithBonusLife()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.Touch(default);
				game.TouchMenu(0);
				// An enemy slot counts as in use when its energy is 0 or more, and on the first
				// frame of play none is.
				var enemies = game.Get<sprite[]>("enemy");
				Assert.DoesNotContain(enemies, e => e.energy >= 0);

				// The first row of enemies that scrolls into view is the lowest row of the object layer that holds any.
				var layer = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Content", "Level1.tmx")).Descendants("layer")
					.Single(l => (string)l.Attribute("name") == "Objekte").Element("data").Value;
				byte[] cells = Convert.FromBase64String(layer);
				// Uncompressed base64 TMX data holds a 4-byte little-endian tile id per cell, so a
				// row of 10 cells is 40 bytes and the cell at row r, column c starts at byte (r *
				// 10 + c) * 4, for example row 3, column 2 at byte 128; only the low byte of each
				// id is tested, and Last picks the highest row index, the bottom of the map.
				int row = Enumerable.Range(0, cells.Length / 40).Last(r => Enumerable.Range(0, 10).Any(c => cells[(r * 10 + c) * 4] != 0));
				var columns = Enumerable.Range(0, 10).Where(c => cells[(row * 10 + c) * 4] != 0).ToArray();
				game.StepUntil(() => enemies.Any(e => e.energy >= 0));
				// Each enemy stands at the centre of its 32-pixel cell: column 2 gives x = 2 * 32
				// + 16 = 80.
				Assert.Equal(columns.Select(c => c * 32f + 16), enemies.Where(e => e.energy >= 0).Select(e => e.x).OrderBy(x => x));
				Assert.All(enemies.Where(e => e.energy >= 0), e => Assert.Equal(1, e.type));

				game.StepUntil(() => game.State == 1);
				game.Game.player.invincibleTimer = double.MaxValue;
				// 4990 is just below 5000, so the first score crosses it; the asserts show that
				// score lands exactly on 5000 and brings a third life with its message.
				game.Set("points", 4990L);
				game.StepUntil(() => game.Get<long>("points") > 4990);
				Assert.Equal(5000L, game.Get<long>("points"));
				Assert.Equal(3, game.Get<int>("lives"));
				Assert.Equal("Bonus life!", game.Get<string>("messageText"));
			});
		}

		[Fact]
		public void LevelEndShowsLevelCompleteAndATouchStartsTheNextLevel()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.NewGame();
				game.Game.player.invincibleTimer = double.MaxValue;
				// Frames of 50 ms cover the 30 s limit in fewer steps, and with the plane
				// invincible the wait ends at the level's end, state 8, not at a hit.
				game.StepUntil(() => game.State != 1, 30000, 50);
				Assert.Equal(8, game.State);
				game.Touch(default);
				Assert.Equal(1, game.State);
				Assert.Equal(2, game.Get<int>("mLevel"));
				// The next level starts scrolled to its bottom, within 10 pixels: for a 36-row
				// level offsetY would be (36 - 21) * 32 = 480.
				Assert.Equal((game.Get<int>("levelHeight") - 21) * 32, game.Get<float>("offsetY"), 10f);
			});
		}

		[Fact]
		public void AfterLevelTwentyTheWinScreenLeadsToTheTitle()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.NewGame();
				// The loop runs for levels 2 to 20, so nextLevel is called 19 times and play jumps
				// to level 20 without flying the ones between.
				for (int level = 2; level <= 20; level++)
				{
					game.Game.nextLevel();
				}
				game.Game.player.invincibleTimer = double.MaxValue;
				game.StepUntil(() => game.State != 1, 30000, 50);
				Assert.Equal(8, game.State);
				Assert.Equal(20, game.Get<int>("mLevel"));
				game.Touch(default);
				// At level 20 the touch after state 8 leads to the title, state 0, rather than to
				// another level.
				Assert.Equal(0, game.State);
			});
		}

		[Fact]
		public void ASpecialShotTakesAHitAndLosingTheLastLifeEndsTheGame()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.NewGame();
				// With no lives left and one special shot, the first hit only spends the shot.
				game.Set("lives", 0);
				game.Game.player.specialShot = 1;
				game.ShootPlane();
				Assert.Equal(1, game.State);
				Assert.Equal(0, game.Game.player.specialShot);
				Assert.Equal(0, game.Get<int>("lives"));

				// A second hit right after is passed over and play stays in state 1; only after
				// 200 more frames of 16 ms, 3.2 s, does a hit end the game through state 6 into
				// state 4.
				game.ShootPlane();
				Assert.Equal(1, game.State);
				game.Step(200);
				game.ShootPlane();
				Assert.Equal(6, game.State);
				game.StepUntil(() => game.State != 6);
				Assert.Equal(4, game.State);
				game.Touch(default);
				Assert.Equal(0, game.State);
			});
		}

		[Fact]
		public void PauseMenuResumesOpensOptionsAndReturnsToTheTitle()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.NewGame();
				// A touch at field point (160, 25), top centre, pauses; in the pause menu item 0
				// resumes, item 1 opens state 11, where item 3 returns, and item 2 goes to the
				// title.
				game.TouchField(160, 25);
				Assert.Equal(3, game.State);
				game.TouchMenu(1);
				Assert.Equal(11, game.State);
				game.TouchMenu(3);
				Assert.Equal(3, game.State);
				game.TouchMenu(0);
				Assert.Equal(1, game.State);
				game.TouchField(160, 25);
				game.TouchMenu(2);
				Assert.Equal(0, game.State);
			});
		}

		[Fact]
		public void AHomingFighterRightBelowThePlaneFliesUpToIt()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.NewGame();
				// newEnemy is private and called by reflection; the type 12 fighter is then put
				// 100 pixels straight below the plane, and one frame later it climbs, dy below 0.
				game.Call("newEnemy", 12, 5, 0, -1);
				var fighter = game.Get<sprite[]>("enemy").Single(e => e.type == 12);
				fighter.x = game.Game.player.x;
				fighter.y = game.Game.player.y + 100;
				game.Step();
				Assert.True(fighter.dy < 0);
			});
		}

		[Fact]
		public void ThePlaneFollowsTheFingerRelativeOrDirect()
		{
			GameDriver.Play(() =>
			{
				using var game = new GameDriver();
				game.NewGame();
				var plane = game.Game.player;
				Vector2 start = new Vector2(plane.x, plane.y);
				Rectangle screen = game.Get<Rectangle>("rectScreen");
				float scale = screen.Width / 320f;
				// The finger is placed at field point (50, 300) and scaled onto the screen the way
				// TouchField does.
				Vector2 finger = new Vector2(screen.X + 50 * scale, screen.Y + 300 * scale);
				View.Touch(TouchLocationState.Pressed, finger);
				game.Step();
				View.Touch(TouchLocationState.Moved, finger + new Vector2(40, -20) * scale);
				game.Step();
				// In the first control mode the target moves by the finger's movement: a move of
				// (40, -20) field units puts the target 40 right and 20 up from where the plane
				// started, within 1.
				Assert.InRange(plane.targetX - start.X, 39, 41);
				Assert.InRange(plane.targetY - start.Y, -21, -19);
				View.Touch(TouchLocationState.Released, finger);
				// Once the finger is up the wait ends when targetX is back at 0, by which time the
				// plane itself stands 40 to the right.
				game.StepUntil(() => plane.targetX == 0);
				Assert.InRange(plane.x - start.X, 39, 41);

				// controlMode 1 makes the target the finger's own field point, (50, 300), at once
				// on a press.
				game.Set("controlMode", 1);
				View.Touch(TouchLocationState.Pressed, finger);
				game.Step();
				Assert.InRange(plane.targetX, 49, 51);
				Assert.InRange(plane.targetY, 299, 301);
			});
		}
	}
}
