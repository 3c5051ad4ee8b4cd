/*
 * Builds a 13-column definition in the Rep1 namespace, from a file column first to a type column
 * last, and reports false for DuplicatesAllowed.
 */
namespace ACT46ModelImport.Rep1
{
    public class RepColumnsDefinitionPart1 : ColumnsDefinition
    {
        #region Public Constructors

        public RepColumnsDefinitionPart1()
            : base()
        {
            // Both options are cleared before any column is created, so every descriptor is
            // constructed with both already false. PltColumnsDefinition clears only EncloseString.
            globalColumnOptions.EncloseString = false;
            globalColumnOptions.EscapeDoubleQuotes = false;

            Add(new FileColumn(globalColumnOptions));
            Add(new DeviceIdColumn(globalColumnOptions));
            Add(new FabricationNoColumn(globalColumnOptions));
            Add(new SoftwareVersionColumn(globalColumnOptions));
            Add(new DateColumn(globalColumnOptions));
            Add(new DayOfWeekColumn(globalColumnOptions));
            Add(new TimeColumn(globalColumnOptions));
            Add(new OperatingHoursColumn(globalColumnOptions));
            Add(new ErrorCodeColumn(globalColumnOptions));
            Add(new ErrorDateColumn(globalColumnOptions));
            Add(new ErrorTimeColumn(globalColumnOptions));
            Add(new NumberOfDevColumn(globalColumnOptions));
            Add(new TypeColumn(globalColumnOptions));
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
