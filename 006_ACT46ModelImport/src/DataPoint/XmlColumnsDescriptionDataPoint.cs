/*
 * Describes the five mandatory columns of a data point: storage number, value, dimension, tariff
 * and sub unit. Each column takes its Id from a constant in XmlColumns and uses the same number as
 * its Position, 0 through 4. XmlColumnsDescriptionDataPoint turns off string enclosing and
 * double-quote escaping in its options before building the columns. It then adds them in ascending
 * Position order and allows duplicates. The value column is an object column, so its type is not
 * fixed, while storage number, tariff and sub unit are integer columns with a NumericDescription
 * of 3.
 */
using System;
using CommonTools;

namespace ACT46ModelImport.DataPoint
{
   /// <summary>
   /// Column Ids for the data point set. Each constant equals the Position of the column that uses
   /// it, so a new column needs both a constant and a matching Position. The Device, DeviceAttr and
   /// FixedDataHeader namespaces each declare their own XmlColumns, so the name always refers to
   /// the class of the enclosing namespace.
   /// </summary>
   public class XmlColumns
   {
      public const int STORAGENR = 0;
      public const int VALUE = 1;
      public const int DIMENSION = 2;
      public const int TARIFF = 3;
      public const int SUBUNIT = 4;
   }

   public class StorageNrColumn : IntegerColumnDescription
   {
      public StorageNrColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.STORAGENR; } }
      public override int Position { get { return 0; } }
      public override String ExportFieldName { get { return "StorageNr"; } }
      public override String Name { get { return "storagenr"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   /// <summary>
   /// Derives from ObjectColumnDescription rather than a typed column, so it is the one data point
   /// column here whose content type is not fixed to integer or string.
   /// </summary>
   public class ValueColumn : ObjectColumnDescription
   {
      public ValueColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.VALUE; } }
      public override int Position { get { return 1; } }
      public override String ExportFieldName { get { return "Value"; } }
      public override String Name { get { return "value"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// String column for the dimension text; the collector device entries fill the matching
   /// dimension field with phrases such as "remote control".
   /// </summary>
   public class DimensionColumn : StringСolumnDescription
   {
      public DimensionColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.DIMENSION; } }
      public override int Position { get { return 2; } }
      public override String ExportFieldName { get { return "Dimension"; } }
      public override String Name { get { return "dimension"; } }
      public override bool IsMandatory { get { return true; } }
   }

   public class TariffColumn : IntegerColumnDescription
   {
      public TariffColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.TARIFF; } }
      public override int Position { get { return 3; } }
      public override String ExportFieldName { get { return "Tariff"; } }
      public override String Name { get { return "tariff"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   public class SubUnitColumn : IntegerColumnDescription
   {
      public SubUnitColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.SUBUNIT; } }
      public override int Position { get { return 4; } }
      public override String ExportFieldName { get { return "SubUnit"; } }
      public override String Name { get { return "subunit"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }

   public class XmlColumnsDescriptionDataPoint : ColumnsDefinition
   {
      public XmlColumnsDescriptionDataPoint()
      {
         // Both settings are made before the first column is constructed so that all five columns
         // get them.
         globalColumnOptions.EncloseString = false;
         globalColumnOptions.EscapeDoubleQuotes = false;

         // Added in Position order: StorageNr 0, Value 1, Dimension 2, Tariff 3, SubUnit 4.
         this.Add(new StorageNrColumn(globalColumnOptions));
         this.Add(new ValueColumn(globalColumnOptions));
         this.Add(new DimensionColumn(globalColumnOptions));
         this.Add(new TariffColumn(globalColumnOptions));
         this.Add(new SubUnitColumn(globalColumnOptions));
      }

      public override bool DuplicatesAllowed { get { return true; } }
   }
}
