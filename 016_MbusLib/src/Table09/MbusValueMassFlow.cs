/*
 * Represents a mass flow shown per hour in grams, kilograms or tonnes. UpdateMeasurePrefix rounds
 * the index from ValuePowerIndex(false) and calls SetMetrixPrefix for multiples of three and for
 * the flagged values 3 and 4. MeasureUnit and MeasureUnitLong pick g/h, kg/h, t/h or "*10 t/h"
 * from MetricPrefix. PowerOffset returns -3.
 */
using System;
using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueMassFlow : MbusValueIntOverflow
    {
        #region private members

        /// <summary>
        /// Re-entry guard. It is raised while rounding runs and lowered in finally, so a nested
        /// call made meanwhile returns without setting a prefix.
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
                // This flag marks indices that are applied even when they are not multiples of
                // three, such as 4.
                bool blkgrm = false;
                try
                {
                    // Index 4 keeps its value and is flagged, so it reaches SetMetrixPrefix as 4.
                    if (powerIndex == 4)
                    {
                        blkgrm = true;
                    }
                    // Indices 1 to 3 become 3 and are flagged. For example, 1 is applied as 3.
                    if (powerIndex <= 3 && powerIndex >= 1)
                    {
                        blkgrm = true;
                        powerIndex = 3;
                    }
                    // A flagged value passes even when it is not a multiple of three. Unflagged
                    // values such as 5 or -1 are skipped, while -3 or 6 are applied. Zero is never
                    // applied.
                    if (powerIndex != 0 && (((Math.Abs(powerIndex) % 3) == 0) || blkgrm))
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

        public MbusValueMassFlow( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueMassFlow( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(103, "MassFlow"); }
        }

        public override string MeasureUnit
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(53, "kg/h");
                // Any MetricPrefix of 1 or above gives t/h, with "*10 " in front for exactly 4.
                // Values of -3 or below give g/h, and -2 to 0 keep kg/h.
                if ((int)MetricPrefix >= 1)
                {
                    measureUnit = string.Empty;
                    if ((int)MetricPrefix == 4)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(200, "t/h");
                }
                else if ((int)MetricPrefix <= -3)
                {
                    measureUnit = MultiLang.ml.ml_string(201, "g/h");
                }

                return measureUnit;
            }
        }

        public override string MeasureUnitLong
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(54, "kilogram per hour");
                // This mirrors the ranges in MeasureUnit so both texts name the same unit.
                if ((int)MetricPrefix >= 1)
                {
                    measureUnit = string.Empty;
                    if ((int)MetricPrefix == 4)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(202, "tonn per hour");
                }
                else if ((int)MetricPrefix <= -3)
                {
                    measureUnit = MultiLang.ml.ml_string(203, "gramm per hour");
                }

                return measureUnit;
            }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.MassFlow; }
        }

        public override int PowerOffset
        {
            get { return -3; }
        }

        #endregion public override properties
    }
}
