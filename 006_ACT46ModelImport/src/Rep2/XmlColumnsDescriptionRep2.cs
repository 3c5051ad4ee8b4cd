/*
 * Defines nine column descriptions for a readout record, with Ids and Positions 0 through 8. Each
 * column's ExportFieldName is chosen by the HeaderNameType in its ColumnOptions. By default it is
 * the English name, which also serves as the column's Name. For Translated it is the result of
 * MultiLang.ml.ml_string called with a numeric text id and a default string. For SapExtra it is a
 * fixed short name. No type in this file collects these columns or changes their options, so the
 * header style depends entirely on the options passed to each constructor.
 */
using System;
using CommonTools;



namespace ACT46ModelImport.Rep2
{
   /// <summary>
   /// Integer column with NumericDescription 4 whose header depends on the options. For example,
   /// with HeaderNameType SapExtra the getter skips the Translated branch and returns "Zaehler";
   /// with any other value besides Translated it returns "Number".
   /// </summary>
   public class NumberColumn : IntegerColumnDescription
   {
      public NumberColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 0; } }
      public override int Position { get { return 0; } }
      public override String ExportFieldName
      {
         get
         {
            // The default is assigned first, so any HeaderNameType value other than Translated or
            // SapExtra yields the English name.
            String fieldName = "Number";
            // The two checks are separate ifs, but one value cannot match both, so at most one
            // replaces the default. ml_string is called only in the Translated case.
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(37, "Nr.");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "Zaehler";

            return fieldName;
         }
      }
      public override String Name { get { return "Number"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 4; } }
   }

   /// <summary>
   /// Integer column with NumericDescription 2, the smallest in this set. Its headers are "NWNode"
   /// by default, the ml_string text for id 38 when Translated, and "SFunkDev" for SapExtra.
   /// </summary>
   public class NWNodeColumn : IntegerColumnDescription
   {
      public NWNodeColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 1; } }
      public override int Position { get { return 1; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "NWNode";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(38, "NW-Knoten");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "SFunkDev";

            return fieldName;
         }
      }
      public override String Name { get { return "NWNode"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 2; } }
   }
   /// <summary>
   /// Plain date column without empty fill. Its headers are "ReadoutDate", the ml_string text for
   /// id 39, or "ZDatR233".
   /// </summary>
   public class ReadoutDateColumn : DateColumnDescription
   {
      public ReadoutDateColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 2; } }
      public override int Position { get { return 2; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "ReadoutDate";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(39, "Auslesedatum");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "ZDatR233";

            return fieldName;
         }
      }
      public override String Name { get { return "ReadoutDate"; } }
      public override bool IsMandatory { get { return true; } }
   }
   /// <summary>
   /// Time column with seconds and without empty fill. Its headers are "ReadoutTime", the ml_string
   /// text for id 40, or "ZUhrR234".
   /// </summary>
   public class ReadoutTimeColumn : TimeWithSecondsColumnDescription
   {
      public ReadoutTimeColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 3; } }
      public override int Position { get { return 3; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "ReadoutTime";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(40, "Auslesezeit");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "ZUhrR234";

            return fieldName;
         }
      }
      public override String Name { get { return "ReadoutTime"; } }
      public override bool IsMandatory { get { return true; } }
   }
   /// <summary>
   /// Null-fill integer column with NumericDescription 8. Its headers are "DeviceId", the ml_string
   /// text for id 59, or "KKundeNr101".
   /// </summary>
   public class DeviceIdColumn : IntegerWithNullFillColumnDescription
   {
      public DeviceIdColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 4; } }
      public override int Position { get { return 4; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "DeviceId";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(59, "Geräte ID");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "KKundeNr101";

            return fieldName;
         }
      }
      public override String Name { get { return "DeviceId"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 8; } }
   }
   /// <summary>
   /// The manufacturer column is the only column here that overrides FieldLength, returning 3. Its
   /// NumericDescription is 5, and its headers are "Manufacturer", the ml_string text for id 41, or
   /// "KCoCode282".
   /// </summary>
   public class ManufacturerColumn : IntegerColumnDescription
   {
      public ManufacturerColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 5; } }
      public override int Position { get { return 5; } }
      public override int FieldLength { get { return 3; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "Manufacturer";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(41, "Hersteller");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "KCoCode282";

            return fieldName;
         }
      }
      public override String Name { get { return "Manufacturer"; } }
      public override bool IsMandatory { get { return true; } }

      public override float NumericDescription { get { return 5; } }
   }
   /// <summary>
   /// Integer column with NumericDescription 3. Its headers are "SoftwareVersion", the ml_string
   /// text for id 60, or "KSWIndZ252".
   /// </summary>
   public class SoftwareVersionColumn : IntegerColumnDescription
   {
      public SoftwareVersionColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 6; } }
      public override int Position { get { return 6; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "SoftwareVersion";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(60, "Software Version");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "KSWIndZ252";

            return fieldName;
         }
      }
      public override String Name { get { return "SoftwareVersion"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }
   /// <summary>
   /// Integer column with NumericDescription 3. Its headers are "ErrorCode", the ml_string text for
   /// id 32, or "SFehler250".
   /// </summary>
   public class ErrorCodeColumn : IntegerColumnDescription
   {
      public ErrorCodeColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 7; } }
      public override int Position { get { return 7; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "ErrorCode";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(32, "Fehler Code");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "SFehler250";

            return fieldName;
         }
      }
      public override String Name { get { return "ErrorCode"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }
   /// <summary>
   /// Last column, at Id and Position 8. It is a plain date column with headers "ErrorDate", the
   /// ml_string text for id 85, or "ZDatEvent".
   /// </summary>
   public class ErrorDateColumn : DateColumnDescription
   {
      public ErrorDateColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 8; } }
      public override int Position { get { return 8; } }
      public override String ExportFieldName
      {
         get
         {
            String fieldName = "ErrorDate";
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.Translated) fieldName = MultiLang.ml.ml_string(85, "Fehler Datum");
            if (this.ColumnOptions.HeaderNameType == GlobalColumnOptions.EnumHeaderNameType.SapExtra) fieldName = "ZDatEvent";

            return fieldName;
         }
      }
      public override String Name { get { return "ErrorDate"; } }
      public override bool IsMandatory { get { return true; } }
   }
}
