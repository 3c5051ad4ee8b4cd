/*
 * Describes one optional fixed-width text column of the AHW layout. It sits at slot
 * AhwColumns.AGENT_NAME, is exported under the header VNAM and is 26 characters wide; everything
 * it does not override comes from the fixed-string base class.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class AgentNameColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public AgentNameColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Id and Position return the same constant, so moving this column means changing
        /// AhwColumns rather than this class.
        /// </summary>
        public override int Id
        {
            get { return AhwColumns.AGENT_NAME; }
        }

        public override int Position
        {
            get { return AhwColumns.AGENT_NAME; }
        }

        public override int FieldLength
        {
            get { return 26; }
        }

        public override string ExportFieldName
        {
            get { return "VNAM"; }
        }

        public override string Name
        {
            get { return "AgentName"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}
