/*
 * Describes the seven mandatory integer columns of a fixed data header: device number,
 * manufacturer, software version, device type, access number, status and signature. Each column's
 * Id comes from a constant in XmlColumns and equals its Position, 0 through 6. The device number
 * column uses the null-fill integer base with a NumericDescription of 8. The other columns use the
 * plain integer base, and all of them except the manufacturer set NumericDescription to 3.
 * XmlColumnsDescriptionFixedDataHeader turns off string enclosing and double-quote escaping before
 * creating any column, adds them in Position order and allows duplicates. An instance of this set
 * is what the device set's hierarchy column points to through its exported node.
 */
using System;
using CommonTools;

namespace ACT46ModelImport.FixedDataHeader
{
   /// <summary>
   /// Column Ids for the fixed data header, 0 through 6. Each equals the Position of its column,
   /// and the constructor adds the columns in that order.
   /// </summary>
   public class XmlColumns
   {
      public const int IDENTNR = 0;
      public const int MANUFACT = 1;
      public const int VERSION = 2;
      public const int DEVTYPE = 3;
      public const int ACCESSNR = 4;
      public const int STATUS = 5;
      public const int SIGNATURE = 6;
   }

   /// <summary>
   /// Null-fill integer column with a NumericDescription of 8, the same base and value as the
   /// Device serial number column. The key "identnr" differs from the export name "DeviceNumber".
   /// </summary>
   public class DeviceNumberColumn : IntegerWithNullFillColumnDescription
   {
      public DeviceNumberColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.IDENTNR; } }
      public override int Position { get { return 0; } }
      public override String ExportFieldName { get { return "DeviceNumber"; } }
      public override String Name { get { return "identnr"; } }
      public override float NumericDescription { get { return 8; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// The manufacturer column is the one column in this set without a NumericDescription override,
   /// so it keeps whatever IntegerColumnDescription returns.
   /// </summary>
   public class ManufacturerColumn : IntegerColumnDescription
   {
      public ManufacturerColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.MANUFACT; } }
      public override int Position { get { return 1; } }
      public override String ExportFieldName { get { return "ManufacturerId"; } }
      public override String Name { get { return "manufact"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// The key "version" is exported as "SoftwareVersion". In this set it is an integer column,
   /// while the Communicator VersionColumn with the same key is a string column.
   /// </summary>
   public class SoftwareVersionColumn : IntegerColumnDescription
   {
      public SoftwareVersionColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.VERSION; } }
      public override int Position { get { return 2; } }
      public override String ExportFieldName { get { return "SoftwareVersion"; } }
      public override String Name { get { return "version"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   /// <summary>
   /// The key "devtype" is exported as "DeviceSubType", not "DeviceType"; code that looks the
   /// column up must use whichever of the two names its lookup expects.
   /// </summary>
   public class DeviceTypeColumn : IntegerColumnDescription
   {
      public DeviceTypeColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.DEVTYPE; } }
      public override int Position { get { return 3; } }
      public override String ExportFieldName { get { return "DeviceSubType"; } }
      public override String Name { get { return "devtype"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   /// <summary>
   /// Access number, status and signature all share the same shape: mandatory integer columns with
   /// a NumericDescription of 3 at Positions 4, 5 and 6.
   /// </summary>
   public class AccessNumberColumn : IntegerColumnDescription
   {
      public AccessNumberColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.ACCESSNR; } }
      public override int Position { get { return 4; } }
      public override String ExportFieldName { get { return "AccessNumber"; } }
      public override String Name { get { return "accessnr"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   public class StatusColumn : IntegerColumnDescription
   {
      public StatusColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.STATUS; } }
      public override int Position { get { return 5; } }
      public override String ExportFieldName { get { return "Status"; } }
      public override String Name { get { return "status"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   public class SignatureColumn : IntegerColumnDescription
   {
      public SignatureColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.SIGNATURE; } }
      public override int Position { get { return 6; } }
      public override String ExportFieldName { get { return "Signature"; } }
      public override String Name { get { return "signature"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }


   public class XmlColumnsDescriptionFixedDataHeader : ColumnsDefinition
   {
      public XmlColumnsDescriptionFixedDataHeader()
      {
         // Both options are set before the first column is created, so all seven columns get them.
         globalColumnOptions.EncloseString = false;
         globalColumnOptions.EscapeDoubleQuotes = false;

         // Added in Position order from DeviceNumber (0) to Signature (6).
         this.Add(new DeviceNumberColumn(globalColumnOptions));
         this.Add(new ManufacturerColumn(globalColumnOptions));
         this.Add(new SoftwareVersionColumn(globalColumnOptions));
         this.Add(new DeviceTypeColumn(globalColumnOptions));
         this.Add(new AccessNumberColumn(globalColumnOptions));
         this.Add(new StatusColumn(globalColumnOptions));
         this.Add(new SignatureColumn(globalColumnOptions));
      }

      public override bool DuplicatesAllowed { get { return true; } }
   }

   
}
