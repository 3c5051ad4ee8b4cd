/*
 * Holds one byte that forms a whole frame by itself. Parse reads it, Write emits it, and ToString
 * shows it as two hex digits with a 0x prefix. Only 0xE5 and 0xA2 count as valid; any other byte
 * parses without error but reports invalid.
 */
using System;
using System.Collections.Generic;
using CommonTools;
using System.Collections;

namespace MbusLib
{
    public class MbusSingleChar : MbusRWItemBase
    {
        byte singleChar = 0;
        string[] textRepresentation = null;

        public MbusSingleChar()
            : base()
        {

        }

        /// <summary>
        /// Sets the byte to be written. The parameterless constructor leaves 0, which is invalid
        /// until Parse replaces it.
        /// </summary>
        public MbusSingleChar(byte data)
            : base()
        {
            this.singleChar = data;
        }

        public override void Parse(MbusStreamReader streamReader)
        {
            SetState(1, false);

            // Test buffer size
            if (1 > (streamReader.Length - streamReader.Position))
            {
                // Checked before reading so an empty stream raises a size error instead of an
                // end-of-stream error.
                throw new MbusStreamTooSmall();
            }

            bool eofFound = false;
            singleChar = streamReader.GetByte(out eofFound);

            if (eofFound)
                throw new MbusStreamEofFound();

            SetState(1, true);

        }

        public override void Write(MbusStreamWriter streamWriter)
        {
            SetState(2, false);

            streamWriter.Write(singleChar);

            SetState(2, true);
        }


        public override string ToString()
        {
            string msg = String.Format("0x{0}", this.singleChar.ToString("X02"));
            return msg;
        }

        public override IList GetList()
        {
            // Rebuilds the one-element array on each call so it reflects the current byte, for
            // example "0xE5".
            this.textRepresentation = new string[] { this.ToString() };
            return textRepresentation;
        }

        public override bool ContainsListCollection
        {
            get
            {
                return false;
            }
        }

        public override bool Valid
        {
            get
            {
                return (singleChar == 0xE5 || singleChar == 0xA2);
            }
        }

        public override int ItemId
        {
            get
            {
                return MBUS_SINGLE_CHAR;
            }
        }

        public byte SingleChar
        {
            get
            {
                return singleChar;
            }
        }


    }
}
