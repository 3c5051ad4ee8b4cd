/*
 * Builds the full AHW column set. The constructor creates one descriptor for each AhwColumns
 * constant and adds it to the base collection, passing each one the globalColumnOptions of the
 * base class. Unlike PltColumnsDefinition, it changes no option before building the columns.
 * DuplicatesAllowed is overridden to true, while the Plt and Rep1 definitions return false.
 */
namespace ACT46ModelImport.Ahw
{
    /// <summary>
    /// Export AHW-Export
    /// </summary>
    public class AhwColumnsDefinition : ColumnsDefinition
    {
        #region Public Constructors

        /// <summary>
        /// The base() constructor runs first, so globalColumnOptions is already in whatever state
        /// the base class gives it when each descriptor receives it.
        /// </summary>
        public AhwColumnsDefinition()
            : base()
        {
            // The 32 Add calls follow the Position values 0 to 31 in order. A new column belongs
            // at its matching place here and also needs a new constant in AhwColumns.
            Add(new UserNumberColumn(globalColumnOptions) );
            Add(new CustomerNumberColumn(globalColumnOptions) );
            Add(new HirerNameColumn(globalColumnOptions) );
            Add(new StreetNameColumn(globalColumnOptions) );
            Add(new CityNameColumn(globalColumnOptions) );
            Add(new TelephoneNumberColumn(globalColumnOptions) );
            Add(new PlaceNameColumn(globalColumnOptions) );
            Add(new RoomDescriptionColumn(globalColumnOptions) );
            Add(new DeviceNumberColumn(globalColumnOptions) );
            Add(new SequentialNumberColumn(globalColumnOptions) );
            Add(new DeviceKindColumn(globalColumnOptions) );
            Add(new LastMeterReadingColumn(globalColumnOptions) );
            Add(new EstimatedMarkColumn(globalColumnOptions) );
            Add(new DeviceMultiplierColumn(globalColumnOptions) );
            Add(new AgentNameColumn(globalColumnOptions) );
            Add(new MeterReadingDateColumn(globalColumnOptions) );
            Add(new MeterReadingStartTimeColumn(globalColumnOptions) );
            Add(new MeterReadingEndTimeColumn(globalColumnOptions) );
            Add(new NotificationDateColumn(globalColumnOptions) );
            Add(new HeatCostAllocatorIdColumn(globalColumnOptions) );
            Add(new PlaceNoteColumn(globalColumnOptions) );
            Add(new DeviceNoteColumn(globalColumnOptions) );
            Add(new MeterReadingTypeColumn(globalColumnOptions) );
            Add(new LongDeviceNumberColumn(globalColumnOptions) );
            Add(new DeviceTypeColumn(globalColumnOptions) );
            Add(new BillingIdColumn(globalColumnOptions) );
            Add(new MeterReadingValueColumn(globalColumnOptions) );
            Add(new ConsumptionValueColumn(globalColumnOptions ));
            Add(new DismountingDateColumn(globalColumnOptions));
            Add(new DismountingStateColumn(globalColumnOptions));
            Add(new MountingDateColumn(globalColumnOptions));
            Add(new MountingStateColumn(globalColumnOptions));
        }

        #endregion Public Constructors

        #region Public Properties

        public override bool DuplicatesAllowed
        {
            get
            {
                return true;
            }
        }

        #endregion Public Properties
    }
}
