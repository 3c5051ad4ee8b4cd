using System.Resources;
using System.Reflection;

namespace Act46FormsModel.BusinessObjects
{
    class MultiLangResources
    {
        static string RootNamespace = "Act46FormsModel";

        static ResourceManager ResMgr =
            new ResourceManager(
                RootNamespace + ".MultiLang",
                Assembly.GetExecutingAssembly()
                );

        public static string ml_string(int StringID, string Text) {
            return ResMgr.GetString("_" + StringID.ToString());
        }
    }
}
