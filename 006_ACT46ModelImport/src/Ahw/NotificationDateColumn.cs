/*
 * Describes the optional notification date column, placed at AhwColumns.NOTIFICATION_DATE and
 * exported as ANK_DAT. Like the other AHW date columns, it overrides only its identity, names and
 * IsMandatory. Type and validation are left to DateColumnDescriptionImport.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class NotificationDateColumn : DateColumnDescriptionImport
    {
        #region Public Constructors

        public NotificationDateColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Slot 18 places it after the two reading time columns.
        /// </summary>
        public override int Id
        {
            get { return AhwColumns.NOTIFICATION_DATE; }
        }

        public override int Position
        {
            get { return AhwColumns.NOTIFICATION_DATE; }
        }

        public override string ExportFieldName
        {
            get { return "ANK_DAT"; }
        }

        public override string Name
        {
            get { return "NotificationDate"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}
