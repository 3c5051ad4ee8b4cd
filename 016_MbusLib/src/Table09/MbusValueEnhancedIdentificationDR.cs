/*
 * Decodes an 8-byte enhanced identification block into an address, a manufacturer code, a version
 * byte and a device type byte. The constructor checks the length first and only then runs
 * InitData. The results are exposed through read-only properties, and the raw array is returned
 * unchanged as DataValue. As an IListSource it supplies no rows.
 */
using MbusLib.Table09;
using CommonTools;
using System.Collections;
using System.Collections.Generic;
using System;
using System.ComponentModel;


namespace MbusLib.Table09
{
    public class MbusValueEnhancedIdentificationDR : MbusValue, IListSource
    {
        // Real size of EI is 12 bytes 
        // but because of a error in the last revision of table 10, 
        // i.e. a missing escape sequence.
        // The secondary field address including secondary manufacturer code <--------- 8 bytes ------------>
        // is the last part of the data section. The size of data section is then 

        // $$ <--- 2 bytes ---->< 8 bytes ------------>GCR2
        protected const int EI_SIZE = 8;
        /// <summary>
        /// Raw little-endian address taken from bytes 0 to 3; it is kept only as input to the BCD
        /// conversion that produces ident.
        /// </summary>
        private uint addressInt;
        /// <summary>
        /// Raw 16-bit manufacturer code from bytes 4 and 5. It is reinterpreted as Int16 before it
        /// is passed to Convertor.ToManufactureId.
        /// </summary>
        private ushort manufacturerIdInt ;
        private byte version ;
        private byte deviceType;

        /// <summary>
        /// Stays 0 when the block is rejected or data is null, so Address reads 0 in those cases.
        /// </summary>
        protected int ident = 0;
        /// <summary>
        /// Empty until InitData runs, so an invalid block reports an empty ManufacturerId.
        /// </summary>
        protected string manufacturerId = "";
        /// <summary>
        /// Held as passed in and returned by DataValue; it is not copied here.
        /// </summary>
        private Byte[] data = null;

        
        /// <summary>
        /// The base receives the array length, or 0 for null, so a null array fails the size check
        /// below.
        /// </summary>
        public MbusValueEnhancedIdentificationDR(Byte[] data)
            : base(data != null ? data.Length : 0)
        {
            this.data = data;
            // Any length other than EI_SIZE marks the value invalid and skips parsing. That covers
            // null, which gives size 0, and any longer or shorter array.
            if (SizeInBytes != EI_SIZE)
            {
                SetValid(false);
                return;
            }
            // Runs only after the length is confirmed as 8, so the indexes 0 to 7 below stay in
            // range.
            InitData();
        }

        private void InitData()
        {
            if (data != null)
            {
                // Assembles the address low byte first. For example, bytes 78 56 34 12 give
                // 0x12345678.
                addressInt = (uint)(data[0]
                    + (data[1] << 8)
                    + (data[2] << 16)
                    + (data[3] << 24));
                // Bytes 4 and 5 also go low byte first, so 0x34 0x12 gives 0x1234.
                manufacturerIdInt = (UInt16)(data[4]
                    + (data[5] << 8));
                version = data[6];
                deviceType = data[7];
                // The address digits are converted from their BCD form with Convertor.Bcd8ToDWord;
                // ident keeps the result that Address returns.
                ident = Convertor.Bcd8ToDWord((int)addressInt, false);
                manufacturerId = Convertor.ToManufactureId((Int16)manufacturerIdInt);
            }
        }

        // Properties
        #region Virtual public properties
        public override string Name { get { return MultiLang.ml.ml_string(303, "EnhancedIdentification"); } }
        public override string MeasureUnit { get { return MultiLang.ml.ml_string(304, ""); } }
        public override string MeasureUnitLong { get { return MultiLang.ml.ml_string(305, ""); } }


        public override MbusValue.EValueType ValueType { get { return MbusValue.EValueType.BytesSequence; } }
        public override object DataValue { get { return data; } }

        public override MbusConst.EOBJECT_ID Id { get { return MbusConst.EOBJECT_ID.EnhancedIdentification; } }
        public override bool IsDataContainer { get { return true; } }
        #endregion

        // IListSource Members
        #region public

        public IList GetList()
        {
            // Returns a new, empty list on every call, so a binding built on this value shows no
            // detail rows.
            List<DescriptionItem> list = new List<DescriptionItem>();

            return list;
        }
        public bool ContainsListCollection { get { return false; } }
        #endregion

        // public properties
        #region public properties
        public string ManufacturerId { get { return manufacturerId; } }
        public int Address { get { return ident; } }
        public byte Version { get { return version; } }
        public byte DeviceType { get { return deviceType; } }
        #endregion


    }

 
}
