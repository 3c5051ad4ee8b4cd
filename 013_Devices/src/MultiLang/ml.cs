/*
 * Returns localized strings from the resource set "Devices.MultiLang" in this assembly, each keyed
 * by an underscore plus its numeric ID.
 */
namespace MultiLang
{
    /// <summary>
    /// Access to the localized strings of this assembly.
    /// </summary>
    internal class ml
    {
        private static string RootNamespace;
        private static System.Resources.ResourceManager ResMgr;
        public static string[] SupportedCultures;

        static ml()
        {
            RootNamespace = "Devices";
            SupportedCultures = new string[] { "cs", "de", "en", "fr", "it", "tr", "pl", "ru" };
            // The base name is the root namespace plus ".MultiLang".
            ResMgr = new System.Resources.ResourceManager(RootNamespace + ".MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
        }

        public ml()
        {
        }

        public static void ml_UseCulture(System.Globalization.CultureInfo ci)
        {
            // This changes only the calling thread, so strings read on other threads use their own
            // UI culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }

        public static string ml_string(int StringID, string Text)
        {
            return ml_resource(StringID);
        }

        public static string ml_resource(int StringID)
        {
            // For example, ID 5 is looked up as "_5" in the current UI culture.
            return ResMgr.GetString("_" + StringID.ToString());
        }
    }
}
