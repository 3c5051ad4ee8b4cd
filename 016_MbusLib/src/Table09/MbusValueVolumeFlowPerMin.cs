/*
 * Represents a volume flow per minute shown as ml/min, l/min, m3/min or "*10 m3/min".
 * UpdateMeasurePrefix folds the negative index from ValuePowerIndex(false) onto -1, -4 or -7 and
 * flags those values. It then passes them, or any nonzero multiple of three, to SetMetrixPrefix.
 * The unit texts map MetricPrefix back to names. PowerOffset returns -7.
 */
using System;
using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueVolumeFlowPerMin : MbusValueIntOverflow
    {
        #region private members

        /// <summary>
        /// Re-entry guard. It is raised while the rounding runs and lowered in finally, so a nested
        /// call does nothing.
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
                // These three flags let -1, -4 and -7 pass the final check even though they are
                // not multiples of three.
                bool bl2L = false;
                bool bl2mL = false;
                bool bl2µL = false;
                try
                {
                    // -1 keeps its value and is flagged for application.
                    if (powerIndex == -1)
                    {
                        bl2L = true;
                    }

                    // -4 to -2 collapse to -1 and are flagged. For example, -3 is applied as -1.
                    if (
                        (powerIndex <= -2 && powerIndex >= -4)
                        )
                    {
                        bl2L = true;
                        powerIndex = -1;
                    }

                    // -6 and -5 collapse to -4 and are flagged. Because the index changed here,
                    // the -7 check below cannot match it again.
                    if (
                        (powerIndex <= -5 && powerIndex >= -6)
                        )
                    {
                        bl2mL = true;
                        powerIndex = -4;
                    }

                    // -7 keeps its value and is flagged. -8 or lower is not flagged and is applied
                    // only when it is a multiple of three, such as -9.
                    if (powerIndex == -7)
                    {
                        bl2µL = true;
                    }


                    // Applied examples: -1, -4, -7, -9, 3 and 6. Skipped examples: 0, -8, 1 and 2.
                    if (powerIndex != 0 && (((Math.Abs(powerIndex) % 3) == 0) || bl2L || bl2mL || bl2µL))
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

        public MbusValueVolumeFlowPerMin( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueVolumeFlowPerMin( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(210, "VolumeFlowPerMin"); }
        }

        public override string MeasureUnit
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(204, "l/min");
                // MetricPrefix -3 to 0 gives m3/min, with "*10 " in front for exactly 0. A prefix
                // of -7 or lower gives ml/min, and -6 to -4 or any positive value keep l/min.
                if ((int)MetricPrefix >= -3 && (int)MetricPrefix <= 0)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 0)
                    {

                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(49, "m3/min");
                }
                else if (
                     (int)MetricPrefix <= -7)
                {
                    measureUnit = MultiLang.ml.ml_string(205, "ml/min");
                }

                return measureUnit;
            }
        }

        public override string MeasureUnitLong
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(213, "liter per minute");
                // This uses the same ranges as MeasureUnit, so -1 reads "cubic meter per minute"
                // and -7 reads "milliliter per minute".
                if ((int)MetricPrefix >= -3 && (int)MetricPrefix <= 0)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 0)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(50, "cubic meter per minute");
                }
                else if ((int)MetricPrefix <= -7)
                {
                    measureUnit = MultiLang.ml.ml_string(214, "milliliter per minute");
                }

                return measureUnit;
            }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.VolumeFlowPerMin; }
        }

        public override int PowerOffset
        {
            get { return -7; }
        }

        #endregion public override properties
    }
}
