/*
 * Looks up this library's translated strings in the embedded CommonTools.MultiLang resources, in
 * the current thread's UI culture.
 */
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;
namespace MultiLang
{
    class ml
    {
        private static string RootNamespace;
        private static ResourceManager ResMgr;
        public static string[] SupportedCultures;

        static ml()
        {
            RootNamespace = "CommonTools";
            SupportedCultures = new string[] {"en", "de", "it", "fr"};
            ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Use this method to change the culture and with it
        /// the language of the DLL
        /// </summary>
        public static void ml_UseCulture(CultureInfo ci)
        {
             // Only the calling thread changes. ResourceManager.GetString without a culture reads
             // CurrentUICulture, so later lookups on this thread use ci.
             Thread.CurrentThread.CurrentUICulture = ci;
        }
        public static string ml_string(int StringID,string Text)
        {
            return ml_resource(StringID);
        }

        public static string ml_resource(int StringID)
        {

            // Example: StringID 42 is looked up under the key "_42".
            return ResMgr.GetString("_" + StringID.ToString());
        }
    }
}
