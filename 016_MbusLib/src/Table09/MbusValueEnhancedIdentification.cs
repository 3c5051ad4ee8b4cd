/*
 * Represents an integer record as an enhanced identification with no unit, on top of
 * MbusValueIntOverflow. Both constructors hand their arguments straight to the base class. Name
 * comes from MultiLang entry 110, both unit texts are empty, and Id returns
 * EOBJECT_ID.EnhancedIdentification. No UpdateMeasurePrefix or PowerOffset override is present, so
 * whatever the base class does with them applies unchanged.
 */
using System;

using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueEnhancedIdentification : MbusValueIntOverflow
    {
        #region construction

        public MbusValueEnhancedIdentification( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        public MbusValueEnhancedIdentification( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(110, "EnhancedIdentification"); }
        }

        public override string MeasureUnit
        {
            get { return string.Empty; }
        }

        public override string MeasureUnitLong
        {
            get { return string.Empty; }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.EnhancedIdentification; }
        }

        #endregion public override properties
    }
}
