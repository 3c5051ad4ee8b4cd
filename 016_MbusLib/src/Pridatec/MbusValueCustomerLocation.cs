/*
 * Represents an integer record as a customer location with no unit, on top of
 * MbusValueIntOverflow. Each constructor passes its arguments to the base class unchanged. Name
 * returns a fixed text that is not run through the MultiLang lookup used by the Table09 values.
 * Both unit texts are empty, and Id returns EOBJECT_ID.CustomerLocation.
 */
using System;

namespace MbusLib.Pridatec
{
    public class MbusValueCustomerLocation : MbusValueIntOverflow
    {
        #region construction

        /// <summary>
        /// The maxValue form passes an explicit UInt32 limit to the base class; the other form
        /// passes the data field type instead.
        /// </summary>
        public MbusValueCustomerLocation( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        public MbusValueCustomerLocation( int sizeInBytes
            , int dataValue
            , MbusDataInformationField.EDataFieldType dataFieldType )

            : base( sizeInBytes, dataValue, dataFieldType )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return "CustomerLocation"; }
        }

        public override string MeasureUnit
        {
            get { return String.Empty; }
        }

        public override string MeasureUnitLong
        {
            get { return String.Empty; }
        }

        public override MbusConst.EOBJECT_ID Id
        {
            get { return MbusConst.EOBJECT_ID.CustomerLocation; }
        }

        #endregion public override properties
    }
}
