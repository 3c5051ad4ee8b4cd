/*
 * Builds the first report's column set. A single shared option object is configured, seventeen
 * column descriptions are added in a fixed sequence, and duplicates are refused.
 */
namespace ACT46ModelImport.Rep1
{
    public class RepColumnsDefinitionPart1 : CommonTools.ColumnsDefinition
    {
        public RepColumnsDefinitionPart1()
        {
            // The options are set before any column is constructed, and every column receives this
            // same globalColumnOptions instance. Strings are enclosed here, unlike in the second
            // column set.
            globalColumnOptions.EncloseString = true;
            globalColumnOptions.EscapeDoubleQuotes = false;

            // Among the column classes defined alongside, Position rises with each Add, from File
            // at 0 through Type at 12.
            Add(new NumberColumn(globalColumnOptions));
            Add(new FileColumn(globalColumnOptions));
            Add(new NWNodeColumn(globalColumnOptions));
            Add(new ReadoutDateColumn(globalColumnOptions));
            Add(new ReadoutTimeColumn(globalColumnOptions));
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

        public override bool DuplicatesAllowed => false;
    }
}
