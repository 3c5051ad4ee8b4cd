/*
 * Represents a temperature difference in kelvin. The unit texts join the short or long prefix name
 * for MetricPrefix with K or its long form. UpdateMeasurePrefix is not overridden here, unlike the
 * Celsius classes, so prefix handling is left to the base class. PowerOffset returns -3.
 */
using System;

using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueTemperatureDifferenceK : MbusValueIntOverflow
    {
        #region construction

        public MbusValueTemperatureDifferenceK( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueTemperatureDifferenceK( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(106, "TemperatureDifference"); }
        }

        public override string MeasureUnit
        {
            get { return Metric.GetShortMetricPrefix( MetricPrefix ) + MultiLang.ml.ml_string(57, "K"); }
        }

        public override string MeasureUnitLong
        {
            // The long prefix name and unit word are joined without a space.
            get { return Metric.GetLongMetricPrefix( MetricPrefix ) + MultiLang.ml.ml_string(58, "grad Kelvin" ); }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.TemperatureDifferenceK; }
        }

        public override int PowerOffset
        {
            get { return -3; }
        }

        #endregion public override properties
    }
}
