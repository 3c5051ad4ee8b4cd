/*
 * Looks up localized strings by numeric ID from the assembly's MultiLang resources, in the current
 * thread's UI culture. ml_UseCulture sets that culture, so it has to run before any strings are
 * fetched.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.ComponentModel;
using System.Globalization;

namespace MultiLang
{
  internal class ml
  {
    static string RootNamespace;
    static ResourceManager ResMgr;

    public static string[] SupportedCultures;

    static ml()
    {
      RootNamespace = "Act46WpfApplication";
      SupportedCultures = new String[]{"cs","de","en","fr","it","pl","ru","tr"};

      if (RootNamespace.Length > 0)
      {
        // RootNamespace is assigned a non-empty literal just above, so this branch is always taken
        // and the base name is "Act46WpfApplication.MultiLang".
        ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
      }
      else
      {
        ResMgr = new ResourceManager("MultiLang", Assembly.GetExecutingAssembly());
      }
    }

    public static void ml_UseCulture(CultureInfo ci)
    {
      Thread.CurrentThread.CurrentUICulture = ci;
    }

    public static string ml_string(int StringID, string Text)
    {
      return ml_resource(StringID);
    }

    public static string ml_resource(int StringID)
    {
      // Example: ID 34 becomes the key "_34". GetString without a culture argument uses the
      // thread's CurrentUICulture and returns null if no resource has that key.
      return ResMgr.GetString("_" + StringID.ToString());
    }
  }

  public class ml_DescriptionAttribute
    : DescriptionAttribute
  {
    /// <summary>
    /// The text is resolved once, when the attribute is constructed, so the culture active at that
    /// moment decides the description.
    /// </summary>
    public ml_DescriptionAttribute(int StringID, string Text)
      : base(ml.ml_string(StringID, Text))
    {
    }
  }
}
