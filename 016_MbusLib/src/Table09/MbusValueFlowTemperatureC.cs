/*
 * Represents a flow temperature in degrees Celsius. UpdateMeasurePrefix is overridden with an
 * empty body, so this class never adjusts the metric prefix. Both unit texts are fixed MultiLang
 * strings that ignore MetricPrefix. PowerOffset returns -3, and both constructors forward to
 * MbusValueIntOverflow.
 */
using System;

using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueFlowTemperatureC : MbusValueIntOverflow
    {
        #region construction

        public MbusValueFlowTemperatureC( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueFlowTemperatureC( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction
        #region protected override methods

        /// <summary>
        /// The empty override stops any prefix rounding for this value, so the °C text is shown
        /// without a prefix.
        /// </summary>
        public override void UpdateMeasurePrefix()
        {
        }

        #endregion protected override methods

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(104, "FlowTemperature"); }
        }

        public override string MeasureUnit
        {
            // The text stays fixed whatever MetricPrefix holds.
            get { return MultiLang.ml.ml_string(55, "°C"); }
        }

        public override string MeasureUnitLong
        {
            get { return MultiLang.ml.ml_string(169, "grad Celcius" ); }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.FlowTemperatureC; }
        }

        public override int PowerOffset
        {
            get { return -3; }
        }

        #endregion public override properties
    }
}
