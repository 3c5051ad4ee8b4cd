using System.Globalization;
using System.Threading;
using System.Reflection;
using System.Resources;

namespace MultiLang
{
	internal class ml
	{
		static string RootNamespace = "Bravovo.Device.Qlog5";
		static ResourceManager ResMgr;
		public static string[] SupportedCultures = { "de", "cs", "pl", "ru", "en", "fr", "it", "tr" };

		static ml()
		{
			if (RootNamespace.Length > 0)
				ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
			else
				ResMgr = new ResourceManager("MultiLang", Assembly.GetExecutingAssembly());
		}

		public static void ml_UseCulture(CultureInfo ci)
		{	// If not using this function, culture is used which is associated to user language.
			Thread.CurrentThread.CurrentUICulture = ci;
		}

		public static string ml_string(int StringID, string Text)
		{	// Text is only used during extraction of resources.
			return ml_resource(StringID);
		}

		public static string ml_resource(int StringID)
		{
			return ResMgr.GetString("_" + StringID);
		}

	}
}
