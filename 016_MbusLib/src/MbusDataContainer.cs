/*
 * Chooses which frame type to parse from the number of bytes left in the stream. It keeps the
 * parsed frame in a type-specific field and also in the shared dataItem, and reports validity
 * through that frame. Parse must run before Data, Valid or the typed accessors give anything back.
 * Each typed accessor stays null unless its size branch was taken. Zero or two to four remaining
 * bytes raise a size error.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CommonTools;

namespace MbusLib
{
    public class MbusDataContainer : MbusRWItemBase
    {
        /// <summary>
        /// Holds the frame from the last Parse. The typed fields below are not cleared between
        /// calls, so two Parse calls with different sizes can leave two of them set.
        /// </summary>
        MbusRWItemBase dataItem = null;
        MbusSingleChar singleChar = null;
        MbusShortFrame shortFrame = null;
        MbusControlFrame controlFrame = null;
        MbusLongFrame longFrame = null;

        public MbusDataContainer()
            : base()
        {
        }

        public override void Parse(MbusStreamReader streamReader)
        {
            if (streamReader != null)
            {
                // Selection example: 12 bytes left gives a long frame, exactly 9 a control frame,
                // 5 to 8 a short frame, and exactly 1 a single character.
                long availableBytes = streamReader.Length - streamReader.Position;

                if (availableBytes > 9)
                {
                    longFrame = new MbusLongFrame();
                    longFrame.Parse(streamReader);
                    dataItem = longFrame;
                }
                else if (availableBytes == 9)
                {
                    controlFrame = new MbusControlFrame();
                    controlFrame.Parse(streamReader);
                    dataItem = controlFrame;
                }
                else if (availableBytes >= 5)
                {
                    shortFrame = new MbusShortFrame();
                    shortFrame.Parse(streamReader);
                    dataItem = shortFrame;
                }
                else if (availableBytes == 1)
                {
                    singleChar = new MbusSingleChar();
                    singleChar.Parse(streamReader);
                    dataItem = singleChar;
                }
                else
                {
                    // Reached for 0, 2, 3 or 4 remaining bytes.
                    throw new MbusWrongDataSize((int)availableBytes);
                }
            }
            else
            {
                throw new ArgumentNullException("streamReader");
            }

        }

        public override void Write(MbusStreamWriter streamWriter)
        {
            throw new System.NotImplementedException();
        }

        public override IList GetList()
        {
            throw new System.NotImplementedException();
        }

        public override bool ContainsListCollection
        {
            get
            {
                throw new System.NotImplementedException();
            }
        }

        public override bool Valid
        {
            get
            {
                // False until Parse has stored a frame; after that it mirrors that frame's own
                // Valid.
                bool isValid = false;

                if ((dataItem != null) && (dataItem.Valid == true))
                    isValid = true;

                return isValid;
            }
        }

        public override int ItemId
        {
            get
            {
                return MBUS_DATACONTAINER;
            }
        }

        public MbusRWItemBase Data
        {
            get
            {
                return dataItem;
            }
        }

        public MbusSingleChar SingleChar
        {
            get
            {
                return singleChar;
            }
        }

        public MbusShortFrame ShortFrame
        {
            get
            {
                return shortFrame;
            }
        }

        public MbusControlFrame ControlFrame
        {
            get
            {
                return controlFrame;
            }
        }

        public MbusLongFrame LongFrame
        {
            get
            {
                return longFrame;
            }
        }
    }
}
