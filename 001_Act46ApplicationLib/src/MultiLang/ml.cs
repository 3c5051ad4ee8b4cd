using System.Resources;
using System.Reflection;

namespace MultiLang
{
    class ml
    {
        public static string[] SupportedCultures = { "cs", "de", "en", "fr", "it", "tr", "pl", "ru"};

        static string RootNamespace = "Act46ApplicationLib";

        static ResourceManager ResMgr =
            new ResourceManager(
                RootNamespace + ".MultiLang",
                Assembly.GetExecutingAssembly()
                );

        public static string ml_string(int StringID, string Text) {
            string s = ml_resource(StringID);
            return s;
        }

        public static string ml_resource(int StringID) {
            return ResMgr.GetString("_" + StringID.ToString());
        }
    }
}
