/*
 * Represents a volume flow per second shown as ml/sec, l/sec, m3/sec or "*1/10 m3/sec".
 * UpdateMeasurePrefix clamps the index from ValuePowerIndex(false) onto -2, -3, -6 or a lower
 * multiple of three and applies it with SetMetrixPrefix. The unit texts map MetricPrefix back to
 * names. PowerOffset returns -9.
 */
using System;
using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueVolumeFlowPerSec : MbusValueIntOverflow
    {
        #region private members

        /// <summary>
        /// Re-entry guard. It is set while rounding runs and reset in finally, so nested calls or a
        /// thrown exception leave it false.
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
                // This flag lets -2, which is not a multiple of three, be applied.
                bool bl2L = false;
                try
                {
                    // Every index of -2 or above, including 0 and positive values, becomes -2 and
                    // is applied. For example, 4 ends as -2.
                    if (powerIndex >= -2)
                    {
                        bl2L = true;
                        powerIndex = -2;
                    }

                    // -5 to -3 become -3 and are flagged. For example, -4 is applied as -3.
                    if (powerIndex <= -3 && powerIndex >= -5)
                    {
                        bl2L = true;
                        powerIndex = -3;
                    }

                    // -8 to -6 become -6 without a flag and are applied as a multiple of three.
                    if (powerIndex <= -6 && powerIndex >= -8)
                    {
                        powerIndex = -6;
                    }

                    // After the steps above, only -10, -11 and lower non-multiples of three are
                    // skipped, while -9 or -12 pass unchanged.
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

        public MbusValueVolumeFlowPerSec( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueVolumeFlowPerSec( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(207, "VolumeFlowPerSec"); }
        }

        public override string MeasureUnit
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(206, "l/sec");
                // Any MetricPrefix above -6 gives m3/sec, with the literal "*1/10 " in front for
                // exactly -2. This prefix is not passed through MultiLang.
                if ((int)MetricPrefix > -6)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == -2)
                    {
                        measureUnit += "*1/10";
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(51, "m3/sec");
                }
                else if (
                    (int)MetricPrefix <= -9)
                {
                    measureUnit = MultiLang.ml.ml_string(198, "ml/sec");
                }

                return measureUnit;
            }
        }

        public override string MeasureUnitLong
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(208, "liter per second");
                // This repeats the MeasureUnit ranges so the long text names the same unit.
                if ((int)MetricPrefix > -6)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == -2)
                    {
                        measureUnit += "*1/10";
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(52, "cubic meter per second");
                }
                else if (
                    (int)MetricPrefix <= -9)
                {
                    measureUnit = MultiLang.ml.ml_string(209, "milliliter per second");
                }

                return measureUnit;
            }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.VolumeFlowPerSec; }
        }

        public override int PowerOffset
        {
            get { return -9; }
        }

        #endregion public override properties
    }
}
