// Stand-in for the Android host and MonoGame-for-Android: the app's context, its activity (a screen whose
// content view is the game's view), the saved-state bundle, and AndroidGameActivity with Game.Activity.
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.App
{
    public class Activity : Context
    {
        public AssetManager Assets { get; } = new AssetManager();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void SetContentView(View view)
        {
            view.Game.Components.Add(view);
        }

        internal void Create(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Android.App.Activity
    {
        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Game.Activity = this;
        }
    }

    public static class GameActivity
    {
        static AndroidGameActivity activity;

        extension(Game)
        {
            public static AndroidGameActivity Activity
            {
                get => activity;
                set => activity = value;
            }
        }
    }
}
