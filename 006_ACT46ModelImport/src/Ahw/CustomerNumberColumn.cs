/*
 * Describes the optional 30-character text column at AhwColumns.CUSTOMER_NUMBER. Its export
 * header, TITEL, is set separately from Name, so the two must be changed separately.
 */
#region Using Directives


#endregion Using Directives

namespace ACT46ModelImport.Ahw
{
    public class CustomerNumberColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public CustomerNumberColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Id and Position return the same constant, which keeps the slot in step with the add
        /// order in AhwColumnsDefinition.
        /// </summary>
        public override int Id
        {
            get { return AhwColumns.CUSTOMER_NUMBER; }
        }

        public override int Position
        {
            get { return AhwColumns.CUSTOMER_NUMBER; }
        }

        public override int FieldLength
        {
            get { return 30; }
        }

        public override string ExportFieldName
        {
            get { return "TITEL"; }
        }

        public override string Name
        {
            get { return "CustomerNumber"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}
