/*
 * Builds the six PLT columns in Position order from 0 to 5 and reports false for
 * DuplicatesAllowed, unlike the AHW definition.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Plt
{
    public class PltColumnsDefinition : ColumnsDefinition
    {
        #region Public Constructors

        public PltColumnsDefinition()
            : base()
        {
            // This is set before any column is created, so every descriptor is constructed with
            // EncloseString already false.
            globalColumnOptions.EncloseString = false;

            Add(new SequentialNumberColumn(globalColumnOptions));
            Add(new ManufacturerCodeColumn(globalColumnOptions));
            Add(new DeviceNumberColumn(globalColumnOptions));
            Add(new SerialNumberColumn(globalColumnOptions));
            Add(new SoftwareVersionColumn(globalColumnOptions));
            Add(new DeviceTypeColumn(globalColumnOptions));
        }

        #endregion Public Constructors

        #region Public Properties

        public override bool DuplicatesAllowed
        {
            get
            {
                return false;
            }
        }

        #endregion Public Properties
    }
}
