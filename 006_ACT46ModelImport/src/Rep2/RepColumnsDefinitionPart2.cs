/*
 * Builds the second report's column set. The shared options are configured first, then forty-two
 * column descriptions are added in a fixed sequence, ending with the tariff-1 value and dimension
 * columns. Duplicates are refused.
 */
namespace ACT46ModelImport.Rep2
{
    public class RepColumnsDefinitionPart2 : ColumnsDefinition
    {
        public RepColumnsDefinitionPart2()
        {
            // Unlike the first column set, strings are not enclosed here, while double-quote
            // escaping is off in both sets. The options are set before any column is built, and
            // every column receives this same instance.
            globalColumnOptions.EncloseString = false;
            globalColumnOptions.EscapeDoubleQuotes = false;
            Add(new NumberColumn(globalColumnOptions));
            Add(new NWNodeColumn(globalColumnOptions));
            Add(new ReadoutDateColumn(globalColumnOptions));
            Add(new ReadoutTimeColumn(globalColumnOptions));
            Add(new DeviceIdColumn(globalColumnOptions));
            Add(new ManufacturerColumn(globalColumnOptions));
            Add(new SoftwareVersionColumn(globalColumnOptions));
            Add(new ErrorCodeColumn(globalColumnOptions));
            Add(new ErrorDateColumn(globalColumnOptions));

            Add(new ErrorTimeColumn(globalColumnOptions));
            // Each cumulative value is followed by its dimension string column: CumEnergy at 10
            // then DimCumEnergy at 11, and CumVolume at 12 then DimCumVolume at 13.
            Add(new CumEnergyColumn(globalColumnOptions));
            Add(new DimCumEnergy(globalColumnOptions));
            Add(new CumVolumeColumn(globalColumnOptions));
            Add(new DimCumVolumeEnergy(globalColumnOptions));
            Add(new MediumColumn(globalColumnOptions));
            // SetDayValue at 15 and DimSetDayValue at 16 come before the SetDayDate and
            // StatisticDate columns at 17 and 18.
            Add(new SetDayValueColumn(globalColumnOptions));
            Add(new DimSetDayValueEnergy(globalColumnOptions));
            Add(new SetDayDateColumn(globalColumnOptions));
            Add(new StatisticDateColumn(globalColumnOptions));
            // The eighteen StatValue subclasses carry months 1 to 18 and positions 19 to 36,
            // between StatisticDate at 18 and DimOfStat at 37.
            Add(new StatValue1Column(globalColumnOptions));
            Add(new StatValue2Column(globalColumnOptions));
            Add(new StatValue3Column(globalColumnOptions));
            Add(new StatValue4Column(globalColumnOptions));
            Add(new StatValue5Column(globalColumnOptions));
            Add(new StatValue6Column(globalColumnOptions));
            Add(new StatValue7Column(globalColumnOptions));
            Add(new StatValue8Column(globalColumnOptions));
            Add(new StatValue9Column(globalColumnOptions));
            Add(new StatValue10Column(globalColumnOptions));
            Add(new StatValue11Column(globalColumnOptions));
            Add(new StatValue12Column(globalColumnOptions));
            Add(new StatValue13Column(globalColumnOptions));
            Add(new StatValue14Column(globalColumnOptions));
            Add(new StatValue15Column(globalColumnOptions));
            Add(new StatValue16Column(globalColumnOptions));
            Add(new StatValue17Column(globalColumnOptions));
            Add(new StatValue18Column(globalColumnOptions));
            Add(new DimOfStatEnergy(globalColumnOptions));
            // The tariff-1 columns come last, each value immediately before its dimension column.
            Add(new CumValueTariff1Column(globalColumnOptions));
            Add(new DimCumValueTariff1Column(globalColumnOptions));
            Add(new SetDayValueTariff1Column(globalColumnOptions));
            Add(new DimSetDayValueTariff11Column(globalColumnOptions));
        }

        public override bool DuplicatesAllowed => false;
    }
}
