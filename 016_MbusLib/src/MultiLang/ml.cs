/*
 * Looks up localized strings by number in the resource set MbusLib.MultiLang of the running
 * assembly; the language comes from the calling thread's UI culture, which ml_UseCulture sets.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Globalization;
using System.Threading;

namespace MultiLang
{
	internal class ml
	{
		private static string RootNamespace;
		private static ResourceManager ResMgr;
		public static string[] SupportedCultures;

		static ml()
		{
			RootNamespace = "MbusLib";
			SupportedCultures = new string[] { "cs", "de", "en", "fr", "it", "tr", "pl", "ru" };
			ResMgr = new ResourceManager(RootNamespace + ".MultiLang", Assembly.GetExecutingAssembly());
		}

		// Culture, also die Sprache einstellen.  
		public static void ml_UseCulture(CultureInfo ci)
		{
			Thread.CurrentThread.CurrentUICulture = ci;
		}


		// jedem UI-Element den String direkt in der aktuellen Sprache zuweisen.
		public static string ml_string(int StringID, string Text)
		{
			return (ml_resource(StringID));
		}

		public static string ml_resource(int StringID)
		{
			// The resource key is the id with a leading underscore, so id 12 reads "_12" in the
			// current UI culture.
			return ResMgr.GetString("_"+StringID.ToString());
		}

	
	}


}
