// Stand-in for the PCLStorage library, which NuGet does not serve: the resource ids that
// the app's Resource.UpdateIdValues hands to the library.
namespace PCLStorage
{
    public class Resource
    {
        public class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
