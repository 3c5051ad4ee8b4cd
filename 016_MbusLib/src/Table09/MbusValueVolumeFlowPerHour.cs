/*
 * Represents a volume flow per hour shown as ml/h, l/h, m3/h or "*10 m3/h". UpdateMeasurePrefix
 * rounds the index from ValuePowerIndex(false) and calls SetMetrixPrefix for nonzero multiples of
 * three and for the flagged index 1. MeasureUnit and MeasureUnitLong turn the resulting
 * MetricPrefix into text. PowerOffset returns -6.
 */
using System;
using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueVolumeFlowPerHour : MbusValueIntOverflow
    {
        #region private members

        /// <summary>
        /// Re-entry guard. It is set before the rounding and cleared in finally, so a nested call
        /// returns without a change.
        /// </summary>
        private bool disableRecursiveCall = false;

        #endregion private members

        #region protected override methods

        public override void UpdateMeasurePrefix()
        {
            int powerIndex = ValuePowerIndex(false);

            if (!disableRecursiveCall)
            {
                disableRecursiveCall = true;
                // This flag lets a non-multiple of three such as 1 pass the final check.
                bool bl2L = false;
                try
                {
                    // Index 1 stays 1 and is flagged, so it is applied as 1.
                    if (powerIndex == 1)
                    {
                        bl2L = true;
                    }
                    // -3 to -1 become 0. Because 0 fails the nonzero test, no prefix is set
                    // despite the flag.
                    if (powerIndex >= -3 && powerIndex <= -1)
                    {
                        bl2L = true;
                        powerIndex = 0;
                    }
                    // -5 and -4 become -3. For example, -4 is applied as -3.
                    if (powerIndex >= -5 && powerIndex <= -4)
                    {
                        powerIndex = -3;
                    }

                    // Applied examples: 1, 3, -3 and -6. Skipped examples: 0, 2 and -7, which keep
                    // the current prefix.
                    if (powerIndex != 0 && (((Math.Abs(powerIndex) % 3) == 0) || bl2L))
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

        public MbusValueVolumeFlowPerHour( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueVolumeFlowPerHour( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(102, "VolumeFlow"); }
        }

        public override string MeasureUnit
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(212, "l/h");
                // MetricPrefix -2 to 1 gives m3/h, with "*10 " in front for exactly 1. Exactly -6
                // gives ml/h, and every other value keeps l/h.
                if ((int)MetricPrefix >= -2 && (int)MetricPrefix <= 1)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 1)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(47, "m3/h");
                }
                else if ((int)MetricPrefix == -6)
                {
                    measureUnit = MultiLang.ml.ml_string(211, "ml/h");
                }

                return measureUnit;
            }
        }

        public override string MeasureUnitLong
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(306, "liter per hour");
                // This matches the MeasureUnit ranges, so both texts describe the same unit.
                if ((int)MetricPrefix >= -2 && (int)MetricPrefix <= 1)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 1)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(48, "cubic meter per hour");
                }
                else if ((int)MetricPrefix == -6)
                {
                    measureUnit = MultiLang.ml.ml_string(307, "milliliter per hour");
                }

                return measureUnit;
            }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.VolumeFlowPerHour; }
        }

        public override int PowerOffset
        {
            get { return -6; }
        }

        #endregion public override properties
    }
}
