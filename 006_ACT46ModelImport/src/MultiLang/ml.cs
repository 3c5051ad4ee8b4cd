/*
 * Looks up translated UI strings by numeric id from the ACT46ModelImport.MultiLang resources of
 * this assembly. ml_UseCulture sets the current thread's UI culture, which ResourceManager uses
 * for lookups that give no explicit culture.
 */
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace MultiLang
{
  internal class ml
  {
    private static string RootNamespace;
    private static ResourceManager ResMgr;
    public static string[] SupportedCultures;

    static ml()
    {
      RootNamespace = "ACT46ModelImport";
      SupportedCultures = new string[] { "cs", "de", "en", "fr", "it", "tr", "pl", "ru" } ;
      ResMgr = new ResourceManager(RootNamespace + ".MultiLang",
            Assembly.GetExecutingAssembly());
    }

    public static void ml_UseCulture(System.Globalization.CultureInfo ci)
    {
      Thread.CurrentThread.CurrentUICulture = ci;
    }
    public static string ml_string(int StringID, string Text)
    {
      return ml_resource(StringID);
    }
    public static string ml_resource(int StringID)
    {
      // The key is an underscore followed by the id, so 20 gives "_20"; ResourceManager returns
      // null for a key it cannot find.
      return ResMgr.GetString("_" + StringID.ToString());
    }

  } // End Class: ml
}
