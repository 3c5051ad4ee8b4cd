/*
 * Pairs a connection type with the text shown for it. ToString returns that text, so list controls
 * without a template show the display name.
 */
using System.Configuration;
using ACT46Lib.Connection;

namespace Act46WpfApplication.ViewModels
{
   /// <summary>
   /// Tells application settings to store this class as XML.
   /// </summary>
   [SettingsSerializeAs(SettingsSerializeAs.Xml)]
   public class ConnectionTypeViewModel
   {
      public ConnectionTypeViewModel()
      {
      }

      public ConnectionTypeViewModel(string displayName_, ConnectionTypes connectionType_)
      {
         DisplayName = displayName_;
         ConnectionType = connectionType_;
      }

      public override string ToString()
      {
         return DisplayName;
      }

      public string DisplayName { get; set; }
      public ConnectionTypes ConnectionType { get; set; }
   }
}
