/*
 * Meter-parameter value that leaves construction and value handling to MbusValueIntOverflow and
 * overrides only descriptive members: a fixed name, empty short and long units, and its object id.
 */
using CommonTools;

namespace MbusLib.Pridatec
{
    public class MbusValueMeterParameter : MbusValueIntOverflow
    {
        /// <summary>
        /// Passes size, raw value and upper limit unchanged to the base constructor.
        /// </summary>
        public MbusValueMeterParameter(int sizeInBytes, int dataValue, uint maxValue)
            : base(sizeInBytes, dataValue, maxValue)
        { }

        /// <summary>
        /// Variant that gives the base a data field type instead of a maximum.
        /// </summary>
        public MbusValueMeterParameter(int sizeInBytes, int dataValue, MbusDataInformationField.EDataFieldType dataFieldType)
            : base(sizeInBytes, dataValue, dataFieldType)
        { }

        public override string Name
        {
            get { return "MeterParameter"; }
        }

        public override string MeasureUnit
        {
            get { return string.Empty; }
        }

        public override string MeasureUnitLong
        {
            get { return string.Empty; }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.BravovoMeterParameter; }
        }
    }
}
