/*
 * Represents a volume shown as litres, cubic metres or "*10 m3". UpdateMeasurePrefix rounds the
 * index from ValuePowerIndex(false) so it matches the ranges the unit texts handle. It then passes
 * the index to SetMetrixPrefix when it is a nonzero multiple of three, or the flagged index 1.
 * PowerOffset returns -6.
 */
using System;
using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueVolume : MbusValueIntOverflow
    {
        #region private members

        /// <summary>
        /// Re-entry guard. It is set while rounding runs and reset in finally, so nested calls and
        /// exceptions leave it cleared.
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
                // This flag lets index 1, which is not a multiple of three, be applied so the "*10
                // m3" text can appear.
                bool bl2L = false;
                try
                {
                    // Index 1 keeps its value and is flagged, so SetMetrixPrefix receives 1.
                    if (powerIndex == 1)
                    {
                        bl2L = true;
                        powerIndex = 1;
                    }

                    // Exactly -3 becomes 0, which fails the nonzero test, so the current prefix is
                    // kept.
                    if (powerIndex == -3)
                    {
                        powerIndex = 0;
                    }

                    // -6 to -4 become -3. For example, -5 is applied as -3.
                    if (powerIndex <= -4 && powerIndex >= -6)
                    {
                        powerIndex = -3;
                    }

                    // Applied examples: 1, 3 and -3 (from -4 to -6). Skipped examples: 0, 2, -1
                    // and -2.
                    if (powerIndex != 0 && (((Math.Abs(powerIndex) % 3) == 0) || bl2L))
                    {
                        SetMetrixPrefix(powerIndex);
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

        public MbusValueVolume( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueVolume( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(99, "Volume"); }
        }

        public override string MeasureUnit
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(221, "l");
                // MetricPrefix -2 to 1 switches the unit to m3, with "*10 " in front for exactly
                // 1. All other values, -3 included, keep litres.
                if ((int)MetricPrefix >= -2 && (int)MetricPrefix <= 1)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 1)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(39, "m3");
                }

                return measureUnit;
            }
        }

        public override string MeasureUnitLong
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(222, "liter");
                // This uses the same range as MeasureUnit so the short and long texts name the
                // same unit.
                if ((int)MetricPrefix >= -2 && (int)MetricPrefix <= 1)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 1)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(40, "cubic meter");
                }

                return measureUnit;
            }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.Volume; }
        }

        public override int PowerOffset
        {
            get { return -6; }
        }

        #endregion public override properties
    }
}
