/*
 * Returns this library's translated strings from the embedded Communications.MultiLang resources
 * in the current UI culture; id 7 is looked up as key "_7".
 */
using System.Resources;
using System.Reflection;
namespace MultiLang
{
    class ml
    {
        private static string RootNamespace;
        private static ResourceManager ResMgr;

        static ml()
        {
            RootNamespace = "Communications";
            ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
        }

        public static string ml_string(int StringID,string Text)
        {
            return ml_resource(StringID);
        }

        public static string ml_resource(int StringID)
        {
            return ResMgr.GetString("_" + StringID.ToString());
        }
    }
}
