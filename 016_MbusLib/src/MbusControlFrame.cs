/*
 * Reads and writes a framed message made of a header, a telegram body and a footer. Parse reads
 * the header first and uses its length to size both the footer and the telegram, reading the
 * footer before the telegram. Write works the other way: it sets the header length from the body,
 * writes the body, takes a checksum over the written stream, and then writes the footer with that
 * checksum. When no telegram object is attached, the C, A and CI helper properties and Write fall
 * back to a plain struct, so a frame can be built without one.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace MbusLib
{
    public class MbusControlFrame : MbusRWItemBase
    {
        /// <summary>
        /// The header always exists. The telegram and footer stay null until Parse runs or a caller
        /// assigns them.
        /// </summary>
        private readonly MbusHeader header = new MbusHeader();
        private MbusTelegram telegram;
        private MbusFooter footer;
        /// <summary>
        /// This value-type fallback body is used only while telegram is null. Write copies it out
        /// as raw bytes.
        /// </summary>
        private MbusTelegramHeaderStruct telegramStruct;

        #region MbusItemBase Members

        /// <summary>
        /// Only non-null parts are checked. Before Parse, the result depends on the header alone.
        /// </summary>
        public override bool Valid
        {
            get
            {
                var _valid = true;

                if (header != null && !header.Valid) _valid = false;
                if (telegram != null && !telegram.Valid) _valid = false;
                if (footer != null && !footer.Valid) _valid = false;

                return _valid;
            }
        }

        public override int ItemId
        {
            get { return MBUS_CONTROL_FRAME; }
        }

        /// <summary>
        /// The read flag is set again at the end even when nothing was read. A throw from the
        /// length check leaves it cleared.
        /// </summary>
        public override void Parse(MbusStreamReader streamReader)
        {
            SetState(STATE_WAS_READ, false);
            if (streamReader != null)
            {
                var _readerLength = streamReader.Length;
                // Streams shorter than 9 bytes leave every part unchanged.
                if (_readerLength >= 9)
                {
                    header.Parse(streamReader);

                    // Header length must be at least 3 so that I can read at least the telegram header!
                    if (header.Length < 3) throw new MbusWrongDataSize(header.Length);

                    // An invalid header skips both the footer and the telegram. An invalid footer
                    // skips the telegram, so either one can stay null.
                    if (header.Valid)
                    {
                        footer = new MbusFooter(header.Length);
                        footer.Parse(streamReader);

                        if (footer.Valid)
                        {
                            telegram = new MbusTelegram(header.Length);
                            telegram.Parse(streamReader);

                            // RawData is copied only after the header and footer have both
                            // validated.
                            RawData = streamReader.RawData;
                        }
                    }
                }
            }
            SetState(STATE_WAS_READ, true);
        }

        public override void Write(MbusStreamWriter streamWriter)
        {
            SetState(STATE_WAS_WRITE, false);

            // Without a telegram object, the length is fixed at 3 to match the fallback body
            // written below.
            if (telegram != null) header.Length = telegram.Length;
            else header.Length = 3;
            header.Write(streamWriter);

            // The position is saved after the header and before the body, ahead of
            // CalculateChecksum.
            streamWriter.SaveCurrentStreamPosition();

            if (telegram != null)
                telegram.Write(streamWriter);
            else
            {
                var telegramBytes = CommonTools.Convertor.CopyStructToBytes(telegramStruct);
                streamWriter.Write(telegramBytes);
            }
            var checkSum = streamWriter.CalculateChecksum();

            // A footer kept from Parse is reused. Its checksum and end byte are overwritten either
            // way.
            if (footer == null)
                footer = new MbusFooter(0X02);
            footer.CheckSum = checkSum;
            footer.EndId = 0x16;
            footer.Write(streamWriter);

            SetState(STATE_WAS_WRITE, true);
        }

        #endregion

        #region MbusCollectionBase Members

        /// <summary>
        /// This returns the telegram's own list, or a single-entry string collection when there is
        /// no telegram.
        /// </summary>
        public override IList GetList()
        {
            var theTelegram = Telegram;
            IList _list;
            var scol = new StringCollection();
            if (theTelegram != null)
                _list = theTelegram.GetList();
            else
            {
                scol.Add("Control Frame");
                _list = scol;
            }
            return _list;
        }

        public override bool ContainsListCollection
        {
            get { return false; }
        }

        #endregion

        #region Overrided

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region Control Frame Properties

        #region Helpers Properties

        /// <summary>
        /// When a telegram is attached, reads and writes go to it. A value set before Telegram is
        /// assigned stays in the struct and is not copied over.
        /// </summary>
        public byte CField
        {
            get
            {
                byte _cField = 0x00;
                if (telegram != null)
                    _cField = telegram.CField;
                else
                    _cField = telegramStruct.CField;

                return _cField;
            }
            set
            {
                if (telegram == null)
                    telegramStruct.CField = value;

                if (telegram != null)
                    telegram.CField = value;
            }
        }

        public byte AField
        {
            get
            {
                byte _aField = 0x00;
                if (telegram != null)
                    _aField = telegram.AField;
                else
                    _aField = telegramStruct.AField;

                return _aField;
            }
            set
            {
                if (telegram == null)
                    telegramStruct.AField = value;

                if (telegram != null)
                    telegram.AField = value;
            }
        }

        public byte CiField
        {
            get
            {
                byte _ciField = 0x00;
                if (telegram != null)
                    _ciField = telegram.CiField;
                else
                    _ciField = telegramStruct.CiField;

                return _ciField;
            }
            set
            {
                if (telegram == null)
                    telegramStruct.CiField = value;

                if (telegram != null)
                    telegram.CiField = value;

            }
        }

        #endregion

        /// <summary>
        /// Assigning a telegram switches the field helpers and Write away from the fallback struct.
        /// </summary>
        public MbusTelegram Telegram
        {
            get { return telegram; }
            set { telegram = value; }
        }

        /// <summary>
        /// This clears bit 0x20. For example, a CField of 0x73 gives 0x53.
        /// </summary>
        public virtual byte MasterCommand
        {
            get { return (byte) (CField & ~0x20); }
        }

        /// <summary>
        /// This clears bits 0x30. For example, a CField of 0x38 gives 0x08.
        /// </summary>
        public virtual byte SlaveCommand
        {
            get { return (byte) (CField & ~0x30); }
        }

        /// <summary>
        /// This returns null whenever no telegram is attached.
        /// </summary>
        public Exception LastException
        {
            get
            {
                Exception _exception = null;
                if (telegram != null)
                    _exception = telegram.LastException;

                return _exception;
            }
        }

        #endregion
    }
}
