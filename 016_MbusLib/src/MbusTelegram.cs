/*
 * Reads one telegram from a stream. Parse checks the declared length against the header size and
 * the bytes left, reads the C, A and CI header bytes, then picks a user-data class from the CI
 * byte and lets it parse the rest. Failures inside user-data parsing are caught, so the telegram
 * still counts as read; the failure shows up through the user data's Valid flag, and for CI 0x72
 * also through LastException. Write emits the header struct followed by any user data, and GetList
 * hands listing over to the user data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CommonTools;


namespace MbusLib
{
    public class MbusTelegram : MbusRWItemBase
    {

        /// <summary>
        /// Total telegram length in bytes, header included; set by the constructor or recomputed
        /// when UserData is assigned.
        /// </summary>
        byte length;
        MbusTelegramHeaderStruct header;
        MbusTelegramUserData userData = null;
        /// <summary>
        /// Holds the exception from a failed CI 0x72 user-data parse; the other CI branches discard
        /// their exceptions, so they never set it.
        /// </summary>
        Exception lastException = null;

        public MbusTelegram(byte length)
        {
            this.length = length;
        }

        public byte Length
        {
            get
            {
                return length;
            }
        }

        public override void Parse(MbusStreamReader streamReader)
        {
            // The read flag is cleared first so that any exception below leaves the telegram
            // marked as not read; it is set again only at the end of Parse.
            SetState(STATE_WAS_READ, false);

            Type headerType = header.GetType();
            // Header size comes from the marshalled layout of the header struct rather than from a
            // fixed constant.
            byte headerSize = (byte)Marshal.SizeOf(headerType);

            // This check runs before the null check on the reader, so a too-short length is
            // reported even when no reader is given.
            if (length < headerSize)
            {
                throw new MbusWrongItemFormatLengthTooSmall();
            }

            if (streamReader != null)
            {
                RawData = streamReader.RawData;

                // The whole declared length must still be available in the stream before anything
                // is consumed, so a short stream fails without reading the header.
                if (length > streamReader.RestLength)
                {
                    throw new MbusStreamTooSmall();
                }
                bool eof;
                header.CField = streamReader.GetByte(out eof);
                header.AField = streamReader.GetByte(out eof);
                header.CiField = streamReader.GetByte(out eof);

                if (eof)
                {
                    throw new MbusStreamEofFound();
                }

                // The CI byte selects the user-data class; each branch hands it the length left
                // after the header, e.g. a length of 30 with a 3-byte header struct leaves 27.
                if (header.CiField == 0x72)
                {
                    byte restLength = (byte)(length - headerSize);
                    // Unlike the other branches, CI 0x72 creates its user data even when no bytes
                    // are left after the header.
                    userData = new MbusTelegramUserData72ReadStream(restLength);

                    try
                    {
                        userData.Parse(streamReader);
                    }
                    catch (Exception ex)
                    {
                        // A failed user-data parse does not fail the telegram: the user data is
                        // marked invalid, which makes the telegram's Valid false, and the
                        // exception is kept for LastException.
                        userData.SetValid(false);
                        lastException = ex;
                    }

                }
                else if (header.CiField == 0x50)
                {
                    // Installation does not require succesfull userdata parsing.
                    byte restLength = (byte)(length - headerSize);
                    // With nothing left after the header no user data object is created here, and
                    // Valid accepts a null user data.
                    if (restLength > 0)
                    {
                        userData = new MbusTelegramUserData50RW(restLength);
                        try
                        {
                            userData.Parse(streamReader);
                        }
                        catch (Exception)
                        {
                            // The exception is dropped here; only the user data's invalid flag
                            // records the failure.
                            userData.SetValid(false);
                        }
                    }
                }
                else if (header.CiField == 0x70)
                {
                    //UserData70
                    byte restLength = (byte)(length - headerSize);
                    if (restLength > 0)
                    {
                        userData = new MbusTelegramUserData70ReadStream(restLength);
                        try
                        {
                            userData.Parse(streamReader);
                        }
                        catch (Exception)
                        {
                            userData.SetValid(false);
                        }
                    }
                }
                else if (header.CiField == 0x71)
                {
                    //UserData71
                    byte restLength = (byte)(length - headerSize);
                    if (restLength > 0)
                    {
                        userData = new MbusTelegramUserData71RW(restLength);
                        try
                        {
                            userData.Parse(streamReader);
                        }
                        catch (Exception)
                        {
                            userData.SetValid(false);
                        }
                    }
                }
                else
                {
                    // Any other CI value is rejected, leaving the read flag cleared.
                    throw new MbusTelegramIsNotImplemented(header.CiField);
                }
            }
            else
            {
                throw new ArgumentNullException("streamReader");
            }

            SetState(STATE_WAS_READ, true);

        }
        public override void Write(MbusStreamWriter streamWriter)
        {
            SetState(STATE_WAS_WRITE, false);


            // The header is written as the byte image of the header struct returned by
            // Convertor.CopyStructToBytes, followed directly by the user data when present.
            byte[] writeBuf = Convertor.CopyStructToBytes(header);
            streamWriter.Write(writeBuf);

            if (userData != null)
            {
                userData.Write(streamWriter);
            }
            SetState(STATE_WAS_WRITE, true);
        }

        public override IList GetList()
        {
            // Returns null when there is no user data; otherwise the list comes entirely from the
            // user data object.
            IList retList = null;
            MbusTelegramUserData tUserData = UserData;
            if (tUserData != null)
            {
                retList = tUserData.GetList();
            }
            return retList;
        }

        public override bool ContainsListCollection
        {
            get { throw new NotImplementedException(); }
        }



        public override bool Valid
        {
            get
            {
                bool result = true;
                // Clearing bit 0x20 lets two C values pass: 0x73 & ~0x20 gives 0x53, and 0x53
                // stays 0x53; any other C value makes the telegram invalid.
                byte maskC = (byte)(header.CField & ~0x20);

                if (maskC != 0x53)
                {
                    // C-Field should be 53 or 73
                    result = false;
                }

                // A telegram without user data is judged on the C check alone; otherwise the user
                // data's own Valid must also hold.
                result = result && (userData == null || userData.Valid);

                return result;
            }
        }

        public override int ItemId
        {
            get
            {
                return MBUS_TELEGRAM;
            }
        }

        public byte CField
        {
            get
            {
                return header.CField;
            }
            set
            {
                header.CField = value;
            }
        }

        public byte AField
        {
            get
            {
                return header.AField;
            }
            set
            {
                header.AField = value;
            }
        }

        public byte CiField
        {
            get
            {
                return header.CiField;
            }
            set
            {
                header.CiField = value;
            }
        }

        public MbusTelegramUserData UserData
        {
            set
            {
                userData = value;

                if (userData != null)
                {
                    // Assigning user data keeps length and CI consistent with it: length becomes
                    // the user data length plus the three header bytes Parse reads, e.g. 20 gives
                    // 23, and CI takes the low byte of the user data's Id, which is 0x72 for
                    // MbusTelegramUserData72ReadStream. Assigning null leaves length and CI
                    // unchanged.
                    length = (byte)(userData.Length + 3);
                    CiField = (byte)(userData.Id & 255);
                }
            }
            get
            {
                return userData;
            }
        }

        public Exception LastException
        {
            get
            {
                return lastException;
            }
        }
    }

}
