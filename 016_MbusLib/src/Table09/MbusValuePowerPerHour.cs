/*
 * Represents a power value in joules per hour whose metric prefix is moved to a multiple of three.
 * UpdateMeasurePrefix raises 7 to 9, 4 to 6 up to 6 and 1 to 3 up to 3, and applies nonzero
 * multiples of three through SetMetrixPrefix. MeasureUnit and MeasureUnitLong build J/h text
 * around MetricPrefix. PowerOffset returns 0.
 */
using System;
using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValuePowerPerHour : MbusValueIntOverflow
    {
        #region private members

        /// <summary>
        /// Re-entry guard. It is set while rounding runs and cleared in finally even on an
        /// exception, so a nested call returns without acting.
        /// </summary>
        private bool disableRecursiveCall = false;

        #endregion private members

        #region protected override methods

        public override void UpdateMeasurePrefix()
        {
            int powerIndex = 0;
            powerIndex = ValuePowerIndex(false);

            if (!disableRecursiveCall)
            {
                disableRecursiveCall = true;
                try
                {
                    // Only 7 is lifted to 9. 8 is not moved, so it later fails the
                    // multiple-of-three test.
                    if (powerIndex == 7)
                    {
                        powerIndex = 9;
                    }
                    // 4 to 6 become 6 and 1 to 3 become 3. For example, 5 is applied as 6.
                    if ((powerIndex <= 6) && (powerIndex >= 4)) powerIndex = 6;
                    if ((powerIndex <= 3) && (powerIndex >= 1)) powerIndex = 3;
                    // Negative multiples of three such as -3 or -6 are applied unchanged. 0, -1
                    // and 8 keep the current prefix.
                    if (powerIndex != 0 && (Math.Abs(powerIndex) % 3) == 0) /* including negative values */
                    {
                        SetMetrixPrefix( powerIndex );
                    }
                }
                finally
                {
                    disableRecursiveCall = false;
                }
            }
        }

        #endregion protected override methods

        #region construction

        public MbusValuePowerPerHour( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValuePowerPerHour( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            // Name uses the same MultiLang entry as MbusValuePower, so both show the same caption;
            // only the unit differs.
            get { return MultiLang.ml.ml_string(101, "Power"); }
        }

        public override string MeasureUnit
        {
            get
            {
                string measureUnit = Metric.GetShortMetricPrefix( MetricPrefix ) + MultiLang.ml.ml_string(45, "J/h");
                return measureUnit;
            }
        }

        public override string MeasureUnitLong
        {
            // The long form inserts a space after the prefix name.
            get { return Metric.GetLongMetricPrefix( MetricPrefix ) + " " + MultiLang.ml.ml_string(46, "joule/hour" ); }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.PowerPerHour; }
        }

        public override int PowerOffset
        {
            get { return 0; }
        }

        #endregion public override properties
    }
}
