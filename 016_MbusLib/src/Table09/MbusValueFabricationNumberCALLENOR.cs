/*
 * Derives from MbusValueFabricationNumber and keeps the same name, empty units and ToExString
 * behaviour. Only Id differs, returning EOBJECT_ID.FabricationNumberCALLENOR. Only the maxValue
 * constructor is offered, so the data-field-type form cannot be used for this class.
 */
using System;

using CommonTools;

namespace MbusLib.Table09
{
    public class MbusValueFabricationNumberCALLENOR : MbusValueFabricationNumber
    {
        #region construction

        public MbusValueFabricationNumberCALLENOR( int sizeInBytes
            , int dataValue
            , UInt32 maxValue )

            : base( sizeInBytes, dataValue, maxValue )
        {
        }

        #endregion construction

        #region public override properties

        public override string Name
        {
            get { return MultiLang.ml.ml_string(109, "FabricationNumber"); }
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
            get { return MbusConst.EOBJECT_ID.FabricationNumberCALLENOR; }
        }

        /// <summary>
        /// base.ToString() resolves to the ToString this class inherits, so the result matches
        /// ToString.
        /// </summary>
        public override string ToExString()
        {
            return base.ToString();
        }

        #endregion public override properties
    }
}
