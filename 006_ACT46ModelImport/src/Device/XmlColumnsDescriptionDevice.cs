/*
 * Describes the columns of a device record in a fixed order. Positions 0 and 1 hold two hierarchy
 * columns, one for data points and one for the fixed data header. Positions 2 to 12 hold eleven
 * mandatory value columns: serial number, model version, parameter set, operating hours, error
 * flags, error date, actual date, actual time, subnet, receiver and power status. Each column's Id
 * comes from a constant in XmlColumns and equals its Position. XmlColumnsDescriptionDevice takes
 * two XmlNodeExport objects and attaches them to the two hierarchy columns. It also turns off
 * string enclosing and double-quote escaping before building any column, then adds all thirteen
 * columns in Position order and allows duplicates.
 */
using System;
using CommonTools;

namespace ACT46ModelImport.Device
{
   /// <summary>
   /// Column Ids for the device set, 0 through 12. Each equals the Position of its column, and the
   /// constructor adds the columns in that same order.
   /// </summary>
   public class XmlColumns
   {
      public const int DATA_POINT = 0;
      public const int FIXED_DATA_HEADER = 1;
      public const int FABNR = 2;
      public const int MODEL = 3;
      public const int PARAM_SET = 4;
      public const int HOURSON = 5;
      public const int ERROR_FLAGS = 6;
      public const int ERROR_DATE = 7;
      public const int DATE = 8;
      public const int TIME = 9;
      public const int SUBNET = 10;
      public const int RECEIVER = 11;
      public const int POWER_STATUS = 12;
   }

   /// <summary>
   /// Hierarchy column at Position 0. It overrides no ExportFieldName; its XmlNodeExport is set by
   /// the XmlColumnsDescriptionDevice constructor from its dataPointNode argument.
   /// </summary>
   public class DataPointColumn : HierarchyColumnDescription
   {
      public DataPointColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.DATA_POINT; } }
      public override int Position { get { return 0; } }
      public override String Name { get { return "datapoint"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// Second hierarchy column, at Position 1. The constructor fills its XmlNodeExport from the
   /// fixedDataHeaderNode argument.
   /// </summary>
   public class FixedDataHeaderColumn : HierarchyColumnDescription
   {
      public FixedDataHeaderColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.FIXED_DATA_HEADER; } }
      public override int Position { get { return 1; } }
      public override String Name { get { return "fixeddataheader"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// Integer column with null fill and a NumericDescription of 8. It shares that base class and
   /// that value with DeviceNumberColumn of the fixed data header. Its key "fabnr" differs from its
   /// export name "SerialNumber".
   /// </summary>
   public class SerialNumberColumn : IntegerWithNullFillColumnDescription
   {
      public SerialNumberColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.FABNR; } }
      public override int Position { get { return 2; } }
      public override String ExportFieldName { get { return "SerialNumber"; } }
      public override String Name { get { return "fabnr"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 8; } }
   }

   /// <summary>
   /// The key "model" maps to the export name "ModelVersion"; a search for either name finds only
   /// one of the two.
   /// </summary>
   public class ModelVersionColumn : StringСolumnDescription
   {
      public ModelVersionColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.MODEL; } }
      public override int Position { get { return 3; } }
      public override String ExportFieldName { get { return "ModelVersion"; } }
      public override String Name { get { return "model"; } }
      public override bool IsMandatory { get { return true; } }
   }

   public class ParamSetColumn : StringСolumnDescription
   {
      public ParamSetColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.PARAM_SET; } }
      public override int Position { get { return 4; } }
      public override String ExportFieldName { get { return "ParamSet"; } }
      public override String Name { get { return "paramset"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// Integer column under the key "hourson", exported as "OperatingHours".
   /// </summary>
   public class OperatingHoursColumn : IntegerColumnDescription
   {
      public OperatingHoursColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.HOURSON; } }
      public override int Position { get { return 5; } }
      public override String ExportFieldName { get { return "OperatingHours"; } }
      public override String Name { get { return "hourson"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   public class ErrorFlagColumn : IntegerColumnDescription
   {
      public ErrorFlagColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.ERROR_FLAGS; } }
      public override int Position { get { return 6; } }
      public override String ExportFieldName { get { return "ErrorFlag"; } }
      public override String Name { get { return "errorflags"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   /// <summary>
   /// Error date and actual date both derive from DateWithEmptyFillColumnDescription. The Rep2
   /// error date column uses plain DateColumnDescription instead.
   /// </summary>
   public class ErrorDateColumn : DateWithEmptyFillColumnDescription
   {
      public ErrorDateColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.ERROR_DATE; } }
      public override int Position { get { return 7; } }
      public override String ExportFieldName { get { return "ErrorDate"; } }
      public override String Name { get { return "errordate"; } }
      public override bool IsMandatory { get { return true; } }
   }

   public class ActualDateColumn : DateWithEmptyFillColumnDescription
   {
      public ActualDateColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.DATE; } }
      public override int Position { get { return 8; } }
      public override String ExportFieldName { get { return "ActualDate"; } }
      public override String Name { get { return "date"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// Time column with seconds and empty fill, keyed "time" and exported as "ActualTime".
   /// </summary>
   public class ActualTimeColumn : TimeWithSecondsAndEmtyFillColumnDescription
   {
      public ActualTimeColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.TIME; } }
      public override int Position { get { return 9; } }
      public override String ExportFieldName { get { return "ActualTime"; } }
      public override String Name { get { return "time"; } }
      public override bool IsMandatory { get { return true; } }
   }

   public class SubnetColumn : StringСolumnDescription
   {
      public SubnetColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.SUBNET; } }
      public override int Position { get { return 10; } }
      public override String ExportFieldName { get { return "Subnet"; } }
      public override String Name { get { return "subnet"; } }
      public override bool IsMandatory { get { return true; } }
   }

   public class ReceiverColumn : StringСolumnDescription
   {
      public ReceiverColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.RECEIVER; } }
      public override int Position { get { return 11; } }
      public override String ExportFieldName { get { return "Receiver"; } }
      public override String Name { get { return "receiver"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// Derives from the string column base but still overrides NumericDescription with 3. The key
   /// "powerstatus" differs from the export name "PowerConsumptionMainBattery".
   /// </summary>
   public class PowerConsumptionMainBatteryColumn : StringСolumnDescription
   {
      public PowerConsumptionMainBatteryColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.POWER_STATUS; } }
      public override int Position { get { return 12; } }
      public override String ExportFieldName { get { return "PowerConsumptionMainBattery"; } }
      public override String Name { get { return "powerstatus"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   public class XmlColumnsDescriptionDevice : ColumnsDefinition
   {
      /// <summary>
      /// The two nodes are only stored on the matching hierarchy columns. The data point node goes
      /// to DataPointColumn and the fixed data header node goes to FixedDataHeaderColumn.
      /// </summary>
      public XmlColumnsDescriptionDevice(XmlNodeExport fixedDataHeaderNode, XmlNodeExport dataPointNode)
      {
         // Made before the columns are constructed so that all thirteen receive options with
         // enclosing and escaping already off.
         globalColumnOptions.EncloseString = false;
         globalColumnOptions.EscapeDoubleQuotes = false;

         // The fixed data header column is created first, but it is added second below.
         FixedDataHeaderColumn fixedDataHeaderColumn = new FixedDataHeaderColumn(globalColumnOptions);
         fixedDataHeaderColumn.XmlNodeExport = fixedDataHeaderNode;

         DataPointColumn dataPointColumn = new DataPointColumn(globalColumnOptions);
         dataPointColumn.XmlNodeExport = dataPointNode;

         // Adding order matters more than creation order here: the data point column goes in first
         // (Position 0) and the fixed data header column second (Position 1).
         this.Add(dataPointColumn);
         this.Add(fixedDataHeaderColumn);

         // The value columns follow in Position order from 2 (serial number) to 12 (power status).
         this.Add(new SerialNumberColumn(globalColumnOptions));
         this.Add(new ModelVersionColumn(globalColumnOptions));
         this.Add(new ParamSetColumn(globalColumnOptions));
         this.Add(new OperatingHoursColumn(globalColumnOptions));
         this.Add(new ErrorFlagColumn(globalColumnOptions));
         this.Add(new ErrorDateColumn(globalColumnOptions));
         this.Add(new ActualDateColumn(globalColumnOptions));
         this.Add(new ActualTimeColumn(globalColumnOptions));
         this.Add(new SubnetColumn(globalColumnOptions));
         this.Add(new ReceiverColumn(globalColumnOptions));
         this.Add(new PowerConsumptionMainBatteryColumn(globalColumnOptions));
      }

      public override bool DuplicatesAllowed { get { return true; } }
   }

   
}
