/*
 * Describes the mandatory software version column at PltColumns.SOFTWARE_VERSION, with
 * byte-integer handling inherited from ByteIntegerWithNullFillColumnDescriptionImport.
 */
using System;
using ACT46ModelImport;

namespace ACT46ModelImport.Plt
{
    public class SoftwareVersionColumn : ByteIntegerWithNullFillColumnDescriptionImport
    {
        #region Public Constructors

        public SoftwareVersionColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        { }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return PltColumns.SOFTWARE_VERSION; }
        }

        public override int Position
        {
            get { return PltColumns.SOFTWARE_VERSION; }
        }

        public override string ExportFieldName
        {
            // Only HeaderNameType 1 shortens the header to Version. Value 3 keeps SoftwareVersion,
            // unlike the other PLT columns, which switch to another name for 3.
            get {
                string name = "SoftwareVersion";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    name = "Version";
                }
                return name;
            }
        }

        /// <summary>
        /// Name is Version while the default header is SoftwareVersion, so the two are set
        /// independently.
        /// </summary>
        public override string Name
        {
            get { return "Version"; }
        }

        public override bool IsMandatory
        {
            get { return true; }
        }

        #endregion Public Properties
    }
}
