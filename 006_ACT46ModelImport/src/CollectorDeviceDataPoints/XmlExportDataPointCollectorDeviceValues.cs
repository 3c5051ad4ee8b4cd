/*
 * Builds a fixed list of two collector-device data point entries: one for remote control and one
 * for parameter set identification. Each entry class derives from XmlExportDataPointData and sets
 * up its state in its constructor. It pairs itself with its own column description, leaves the
 * value null, sets storage number, tariff and sub unit to 0, and gives a plain-text dimension.
 * XmlExportDataPointCollectorDeviceValues first turns off string enclosing and double-quote
 * escaping in its globalColumnOptions, then passes those options to each entry it adds.
 */
using CommonTools;
using ACT46ModelImport;

namespace ACT46ModelImport.CollectorDeviceDataPoints
{
   /// <summary>
   /// Integer column for the remote control entry; Id and Position 0 place it ahead of
   /// ParameterSetIdentColumn, which uses 1 for both.
   /// </summary>
   public class RemoteControlColumn : IntegerColumnDescription
   {
      public RemoteControlColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

      public override int Id { get { return 0; } }

      public override int Position { get { return 0; } }

      public override string ExportFieldName { get { return "RemoteControl"; } }

      public override string Name { get { return "remoteControl"; } }

      public override bool IsMandatory { get { return true; } }

      public override float NumericDescription { get { return 3; } }
   }

   /// <summary>
   /// String column for the parameter set entry. It has no NumericDescription override, unlike
   /// RemoteControlColumn.
   /// </summary>
   public class ParameterSetIdentColumn : StringСolumnDescription
   {
      public ParameterSetIdentColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions) { }

      public override int Id { get { return 1; } }

      public override int Position { get { return 1; } }

      public override string ExportFieldName { get { return "ParameterSetIdent"; } }

      public override string Name { get { return "parameterSetIdent"; } }

      public override bool IsMandatory { get { return true; } }
   }

   public class XmlExportDataPointCDRemoteControl : XmlExportDataPointData
   {
      public XmlExportDataPointCDRemoteControl(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
      {
         // Each entry builds its own column description from the options it receives, so the entry
         // and its column see the same settings.
         this.columnDescriptionValue = new RemoteControlColumn(globalColumnOptions);
         // Only the descriptive fields get fixed values here; the value itself starts out null.
         this.value = null;
         this.storageNr = 0;
         this.dimension = "remote control";
         this.tariff = 0;
         this.subUnit = 0;
      }
   }

   public class XmlExportDataPointCDParameterSetIdent : XmlExportDataPointData
   {
      public XmlExportDataPointCDParameterSetIdent(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
      {
         this.columnDescriptionValue = new ParameterSetIdentColumn(globalColumnOptions);
         this.value = null;
         this.storageNr = 0;
         this.dimension = "parameter set identification";
         this.tariff = 0;
         this.subUnit = 0;
      }
   }

   public class XmlExportDataPointCollectorDeviceValues : XmlExportDataPointValues
   {
      public XmlExportDataPointCollectorDeviceValues ()
      {
         // These two settings must come before the Add calls, because each entry and its column
         // are built with the options as they stand at that moment.
         globalColumnOptions.EncloseString = false;
         globalColumnOptions.EscapeDoubleQuotes = false;

         // Entries are added in this order, remote control first and parameter set identification
         // second, matching the Positions 0 and 1 of their columns.
         this.Add(new XmlExportDataPointCDRemoteControl(globalColumnOptions));
         this.Add(new XmlExportDataPointCDParameterSetIdent(globalColumnOptions));
      }
   }
}
