/*
 * Defines four column descriptions for a communicator record: name, type, version and serial
 * number, each a mandatory string column. The XmlColumnsDescriptionCommunicator constructor turns
 * off string enclosing and double-quote escaping in its globalColumnOptions. Only then does it
 * create the columns with those options and add them in the order name, type, version, serial
 * number. The collection reports that duplicates are allowed.
 */
using System;
using CommonTools;

namespace ACT46ModelImport.Communicator
{
   /// <summary>
   /// Id and Position 0 put the name column first; here ExportFieldName and Name differ only in
   /// letter case.
   /// </summary>
   public class NameColumn : StringСolumnDescription
   {
      public NameColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 0; } }
      public override int Position { get { return 0; } }
      public override String ExportFieldName { get { return "Name"; } }
      public override String Name { get { return "name"; } }
      public override bool IsMandatory { get { return true; } }
   }

   public class TypeColumn : StringСolumnDescription
   {
      public TypeColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 1; } }
      public override int Position { get { return 1; } }
      public override String ExportFieldName { get { return "Type"; } }
      public override String Name { get { return "type"; } }
      public override bool IsMandatory { get { return true; } }
   }

   public class VersionColumn : StringСolumnDescription
   {
      public VersionColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 2; } }
      public override int Position { get { return 2; } }
      public override String ExportFieldName { get { return "Version"; } }
      public override String Name { get { return "version"; } }
      public override bool IsMandatory { get { return true; } }
   }

   /// <summary>
   /// Exported as "SerialNr" with the key "serialnr". In this namespace it is a string column,
   /// while the SerialNumberColumn in the Device namespace is an integer column with null fill.
   /// </summary>
   public class SerialNumberColumn : StringСolumnDescription
   {
      public SerialNumberColumn(GlobalColumnOptions globalColumnOptions)
         : base(globalColumnOptions)
      {
      }
      public override int Id { get { return 2; } }
      public override int Position { get { return 2; } }
      public override String ExportFieldName { get { return "SerialNr"; } }
      public override String Name { get { return "serialnr"; } }
      public override bool IsMandatory { get { return true; } }
   }


   public class XmlColumnsDescriptionCommunicator : ColumnsDefinition
   {
      public XmlColumnsDescriptionCommunicator()
      {
         // Set before any column is created, so every column constructed below receives options
         // with enclosing and escaping already off.
         globalColumnOptions.EncloseString = false;
         globalColumnOptions.EscapeDoubleQuotes = false;

         this.Add(new NameColumn(globalColumnOptions));
         this.Add(new TypeColumn(globalColumnOptions));
         this.Add(new VersionColumn(globalColumnOptions));
         this.Add(new SerialNumberColumn(globalColumnOptions));
      }

      /// <summary>
      /// True here; the DeviceAttr definition returns false for the same property.
      /// </summary>
      public override bool DuplicatesAllowed { get { return true; } }
   }
}
