/*
 * Defines a one-column set for device attributes: a mandatory integer counter column keyed "nr"
 * and exported as "Counter". Unlike the other column sets, the constructor leaves the string
 * enclosing and escaping options untouched, and it disallows duplicates.
 */
using System;
using CommonTools;

namespace ACT46ModelImport.DeviceAttr
{
   public class XmlColumns
   {
      public const int Number = 0;
   }

   public class NumberColumn : IntegerColumnDescription
   {
      public NumberColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return XmlColumns.Number; } }
      public override int Position { get { return 0; } }
      public override String ExportFieldName { get { return "Counter"; } }
      public override String Name { get { return "nr"; } }
      public override bool IsMandatory { get { return true; } }
      public override float NumericDescription { get { return 3; } }
   }


   public class XmlColumnsDescriptionDeviceAttr : ColumnsDefinition
   {
      public XmlColumnsDescriptionDeviceAttr()
      {
         this.Add(new NumberColumn(globalColumnOptions));
      }

      /// <summary>
      /// The only column set in these files that returns false here.
      /// </summary>
      public override bool DuplicatesAllowed { get { return false; } }
   }

   
}
