/*
 * Represents a pressure in bar with a metric prefix taken from MetricPrefix. Both unit texts
 * prepend the short or long prefix name to the same MultiLang entry 59. No prefix rounding
 * override is present here, and PowerOffset returns -3. The constructors forward unchanged to
 * MbusValueIntOverflow.
 */
using System;

using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValuePressureBar : MbusValueIntOverflow
    {
        #region construction

        public MbusValuePressureBar( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValuePressureBar( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(108, "Pressure"); }
        }

        public override string MeasureUnit
        {
            get { return Metric.GetShortMetricPrefix( MetricPrefix ) + MultiLang.ml.ml_string(59, "Bar"); }
        }

        public override string MeasureUnitLong
        {
            // The long text reuses entry 59 and adds no space, so it differs from the short text
            // only in the prefix name.
            get { return Metric.GetLongMetricPrefix( MetricPrefix ) + MultiLang.ml.ml_string(59, "Bar"); }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.PressureBar; }
        }

        /// <summary>
        /// This fixed -3 matches the other Table09 values built on the same base, such as the
        /// temperature and power classes.
        /// </summary>
        public override int PowerOffset
        {
            get { return -3; }
        }

        #endregion public override properties
    }
}
