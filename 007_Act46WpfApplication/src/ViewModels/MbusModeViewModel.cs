/*
 * Wraps a wireless M-Bus mode for display. Its label is taken from the mode's GetDescription
 * result when the object is built.
 */
using Act46ApplicationLib;
using ACT46Lib.Connection;

namespace Act46WpfApplication.ViewModels
{
   public class MbusModeViewModel
   {
      public MbusModeViewModel(WirelessMBusModes mbusMode_)
      {
         DisplayName = mbusMode_.GetDescription();
         MbusMode = mbusMode_;
      }
      
      public override string ToString()
      {
         return DisplayName;
      }
      
      public string DisplayName {
         get;
         set;
      }
      
      /// <summary>
      /// Setting MbusMode later does not refresh DisplayName.
      /// </summary>
      public WirelessMBusModes MbusMode {
         get;
         set;
      }
   }
}
