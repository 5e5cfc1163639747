// Stand-in for Android's resources: the app's string resources, read from its Resources/values/Strings.xml,
// an id found by its name among the constants of the app's Resource.String; and the resource id manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    public class AssetManager
    {
    }

    public class Resources
    {
        readonly Dictionary<int, string> texts;

        /// <summary>
        /// Ignores metrics and config, so every configuration gets the same strings, while Android
        /// picks each string for the given configuration.
        /// </summary>
        public Resources(AssetManager assets, object metrics, object config)
        {
            var values = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "values", "Strings.xml"))
                .Root.Elements("string").ToDictionary(s => (string)s.Attribute("name"), s => s.Value);
            texts = Runtime.ResourceIdManager.Designer.GetNestedType("String").GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => f.IsLiteral && values.ContainsKey(f.Name)).ToDictionary(f => (int)f.GetRawConstantValue(), f => values[f.Name]);
        }

        /// <summary>
        /// An unknown id throws KeyNotFoundException here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public string GetText(int id) => texts[id];

        public string GetString(int id) => texts[id];
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        static bool idsUpdated;

        internal static Type Designer => AppDomain.CurrentDomain.GetAssemblies()
            .Select(a => (Assembly: a, Attribute: a.GetCustomAttribute<ResourceDesignerAttribute>()))
            .Where(d => d.Attribute != null && d.Attribute.IsApplication)
            .Select(d => d.Assembly.GetType(d.Attribute.FullName)).First();

        public static void UpdateIdValues()
        {
            if (!idsUpdated)
            {
                idsUpdated = true;
                Designer.GetMethod("UpdateIdValues").Invoke(null, null);
            }
        }
    }
}
