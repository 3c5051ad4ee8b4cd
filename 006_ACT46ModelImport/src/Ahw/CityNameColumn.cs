/*
 * Describes the optional 40-character city text column, placed at AhwColumns.CITY_NAME and
 * exported under ORT. Everything not overridden here comes from the fixed-string base class.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class CityNameColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public CityNameColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.CITY_NAME; }
        }

        public override int Position
        {
            get { return AhwColumns.CITY_NAME; }
        }

        /// <summary>
        /// This is the same 40-character width as the hirer name and street name columns.
        /// </summary>
        public override int FieldLength
        {
            get { return 40; }
        }

        public override string ExportFieldName
        {
            get { return "ORT"; }
        }

        public override string Name
        {
            get { return "CityName"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}
