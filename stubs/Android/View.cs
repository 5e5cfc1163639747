// Stand-in for Android's touchscreen view of the game: the left mouse button is one finger
// (Pressed, Moved while held, Released), handed to MonoGame's touch panel.
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace Android.Views
{
    public class View : GameComponent
    {
        static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) });

        bool fingerDown;

        public View(Game game) : base(game)
        {
            // An Android game view is full screen from the start. MonoGame DesktopGL raises ClientSizeChanged while it
            // goes full screen, before it marks the window so, and a handler that applies the size again loops.
            game.Window.GetType().GetField("IsFullScreen").SetValue(game.Window, true);
        }

        public override void Update(GameTime gameTime)
        {
            TouchPanel.DisplayWidth = Game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            TouchPanel.DisplayHeight = Game.GraphicsDevice.PresentationParameters.BackBufferHeight;
            bool buttonDown = (SDL_GetMouseState(out int x, out int y) & 1) != 0;
            if (buttonDown || fingerDown)
            {
                Touch(!fingerDown ? TouchLocationState.Pressed : buttonDown ? TouchLocationState.Moved : TouchLocationState.Released, new Vector2(x, y));
            }
            fingerDown = buttonDown;
        }

        public static void Touch(TouchLocationState state, Vector2 position)
        {
            addEvent.Invoke(null, new object[] { 0, state, position });
        }

        [DllImport("libSDL2-2.0.so.0")]
        static extern uint SDL_GetMouseState(out int x, out int y);
    }
}
