// Stand-in for the PCLStorage library, which NuGet does not serve: the app's local storage folder,
// and the resource ids that the app's Resource.UpdateIdValues hands to the library.
using System;

namespace PCLStorage
{
    public class FileSystem
    {
        public static FileSystem Current { get; } = new FileSystem();

        public Folder LocalStorage { get; } = new Folder(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
    }

    public class Folder
    {
        public Folder(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }

    public class Resource
    {
        public class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
