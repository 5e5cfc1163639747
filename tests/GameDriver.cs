// Starts the game as the launcher does, through Activity1, and steps it with game time of the test's choosing.
// MonoGame wants one thread for all its work, so every game of every test runs on one thread of its own.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.Views;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using Pacific_Wings;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Pacific_Wings.Tests
{
	class TestActivity : Activity1
	{
		public Game1 Game;

		public void Start()
		{
			OnCreate(null);
		}

		// The game is stopped before it runs, so that Run returns after its first frame and the test steps it.
		public override void SetContentView(View view)
		{
			base.SetContentView(view);
			Game = (Game1)view.Game;
			Game.Exit();
		}
	}

	class GameDriver : IDisposable
	{
		static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
		static readonly MethodInfo update = typeof(Game).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
		static readonly MethodInfo draw = typeof(Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance);

		static GameDriver()
		{
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "pacific-wings-tests-" + Environment.ProcessId));
			new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
		}

		/// <summary>Runs a test on the game thread, with no saved table and settings at its start.</summary>
		public static void Play(Action test)
		{
			ExceptionDispatchInfo failure = null;
			using (var done = new ManualResetEventSlim())
			{
				work.Add(() =>
				{
					try
					{
						using (var store = IsolatedStorageFile.GetUserStoreForApplication())
						{
							store.Remove();
						}
						Console.SetIn(new StringReader(""));
						test();
					}
					catch (Exception e)
					{
						failure = ExceptionDispatchInfo.Capture(e);
					}
					done.Set();
				});
				done.Wait();
			}
			failure?.Throw();
		}

		public readonly Game1 Game;
		double time = 1000;

		public GameDriver()
		{
			var activity = new TestActivity();
			activity.Start();
			Game = activity.Game;
			Step();
		}

		public int State => Get<int>("gamestate");

		public void Step(int frames = 1, double milliseconds = 16)
		{
			for (int i = 0; i < frames; i++)
			{
				time += milliseconds;
				var gameTime = new GameTime(TimeSpan.FromMilliseconds(time), TimeSpan.FromMilliseconds(milliseconds));
				update.Invoke(Game, new object[] { gameTime });
				draw.Invoke(Game, new object[] { gameTime });
			}
		}

		/// <summary>Steps until the condition holds, at most the given game time.</summary>
		public void StepUntil(Func<bool> condition, double milliseconds = 30000, double frame = 16)
		{
			for (double t = 0; !condition(); t += frame)
			{
				if (t > milliseconds)
				{
					throw new TimeoutException("the game did not get there in time");
				}
				Step(1, frame);
			}
		}

		/// <summary>A finger pressed and lifted at a point of the screen.</summary>
		public void Touch(Vector2 screen)
		{
			View.Touch(TouchLocationState.Pressed, screen);
			Step();
			View.Touch(TouchLocationState.Released, screen);
			Step();
		}

		/// <summary>A touch at a point of the 320 x 480 game field, which the game scales onto the screen.</summary>
		public void TouchField(float x, float y)
		{
			Rectangle screen = Get<Rectangle>("rectScreen");
			Touch(new Vector2(screen.X + x * screen.Width / 320f, screen.Y + y * screen.Width / 320f));
		}

		public void TouchMenu(int item)
		{
			Rectangle button = Get<Rectangle[]>("rectButton")[item];
			TouchField(button.Center.X, button.Center.Y);
		}

		/// <summary>From the title through the main menu to a new game, past its "get ready".</summary>
		public void NewGame()
		{
			Touch(Vector2.Zero);
			TouchMenu(0);
			StepUntil(() => State == 1);
		}

		/// <summary>An enemy shot that stands still on the plane.</summary>
		public void ShootPlane()
		{
			Call("newShot", (int)Game.player.x, (int)Game.player.y, 0f, 0f, 1);
			Step();
		}

		public T Get<T>(string field) => (T)Field(field).GetValue(Game);

		public void Set(string field, object value) => Field(field).SetValue(Game, value);

		public object Call(string method, params object[] arguments) =>
			typeof(Game1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, arguments);

		static FieldInfo Field(string name) => typeof(Game1).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

		// MonoGame DesktopGL deletes a disposed game's GL objects at a later frame, in the context that is current then,
		// which is the next game's: so a test's game is stopped and kept, not disposed.
		static readonly List<Game1> stopped = new List<Game1>();

		public void Dispose()
		{
			MediaPlayer.Stop();
			stopped.Add(Game);
		}
	}
}
