/*
 * Represents a mass reading shown as kilograms or tonnes. UpdateMeasurePrefix rounds the power
 * index from ValuePowerIndex(false) into the set of indices the unit texts expect and passes it to
 * SetMetrixPrefix. MeasureUnit and MeasureUnitLong map the resulting MetricPrefix to kg, t or "*10
 * t". PowerOffset returns -3.
 */
using System;
using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueMass : MbusValueIntOverflow
    {
        #region private members

        /// <summary>
        /// Re-entry guard. It is set before the try and reset in finally, so a nested call during
        /// the update, or an exception, cannot leave it stuck.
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
                // This flag marks index 4, which is not a multiple of three but must still be
                // applied.
                bool blExtend = false;
                try
                {
                    // Index 4 keeps its value but sets blExtend, so the final check lets it
                    // through.
                    if (powerIndex == 4)
                    {
                        blExtend = true;
                        powerIndex = 4;
                    }
                    // Indices 1 to 3 all become 3. For example, 2 is applied as 3.
                    if (powerIndex <= 3 && powerIndex >= 1)
                    {
                        powerIndex = 3;
                    }
                    // Indices -3 to -1 become 0, which fails the nonzero test, so the current
                    // prefix is kept.
                    if (powerIndex <= -1 && powerIndex >= -3)
                    {
                        powerIndex = 0;
                    }

                    // The index is applied when it is nonzero and either a multiple of three or
                    // flagged. For example, 4 and -6 are applied, while 5 or -4 are not.
                    if (powerIndex != 0 && (((Math.Abs(powerIndex) % 3) == 0) || blExtend))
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

        public MbusValueMass( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueMass( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(100, "Mass"); }
        }

        public override string MeasureUnit
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(41, "kg");
                // MetricPrefix values 1 to 4 switch the unit to tonnes: 3 gives "t" and 4 gives
                // "*10 t". Every other value, 0 included, keeps "kg".
                if ((int)MetricPrefix >= 1 && (int)MetricPrefix <= 4)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 4)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(66, "t");
                }

                return measureUnit;
            }
        }

        public override string MeasureUnitLong
        {
            get
            {
                string measureUnit = MultiLang.ml.ml_string(42, "kilogram");
                // This uses the same ranges as MeasureUnit, so the short and long texts always
                // agree.
                if ((int)MetricPrefix >= 1 && (int)MetricPrefix <= 4)
                {
                    measureUnit = String.Empty;
                    if ((int)MetricPrefix == 4)
                    {
                        measureUnit += MultiLang.ml.ml_string(199, "*10");
                        measureUnit += " ";
                    }
                    measureUnit += MultiLang.ml.ml_string(67, "tonn");
                }

                return measureUnit;
            }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.Mass; }
        }

        public override int PowerOffset
        {
            get { return -3; }
        }

        #endregion public override properties
    }
}
