// Stand-in for the Android host's start of the app: reads the app's manifest, creates its MAIN/LAUNCHER
// activity and calls its OnCreate.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.App
{
    static class Launcher
    {
        static void Main()
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            var launcher = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Descendants("activity")
                .First(a => a.Descendants("action").Any(e => (string)e.Attribute(android + "name") == "android.intent.action.MAIN")
                         && a.Descendants("category").Any(e => (string)e.Attribute(android + "name") == "android.intent.category.LAUNCHER"));
            var activity = (Activity)Activator.CreateInstance(typeof(Launcher).Assembly.GetType((string)launcher.Attribute(android + "name")));
            activity.Create(null);
        }
    }
}
