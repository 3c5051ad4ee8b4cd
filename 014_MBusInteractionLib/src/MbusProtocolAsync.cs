/*
 * Translates between command numbers and M-Bus telegram objects over an asynchronous communication
 * channel. Send maps a command number and an optional MbusDataMasterSlave to an MbusRWItemBase.
 * Write serialises that item into a reused buffer, pushes it to the channel, and starts an
 * asynchronous read when the channel supports one. Receive reads whatever bytes the channel holds,
 * parses them with MbusDataContainer, and turns a recognised frame into a command code plus an
 * MbusDataSlaveMaster. CancellationPending is checked before serialising and again before
 * transmitting, and two lock objects keep buffer writes apart from channel reads.
 */
using System;
using System.IO;
using Communications.Common;
using MbusLib;
using CommonTools;

namespace MBusInteractionLib
{
    public class MbusProtocolAsync : ProtocolAsyncBase
    {
        #region Events
        public event CommonHandlers.OnDataSendHandler OnDataSend;
        #endregion

        #region Fields
        /// <summary>
        /// Holds the last command passed to Send; the same value goes into the OnDataSend event
        /// arguments.
        /// </summary>
        private int command = 0;
        private readonly MemoryStream dataReadStream = new MemoryStream();
        /// <summary>
        /// Reused for every outgoing telegram: Write empties it under syncObjWrite and then
        /// serialises into it, so its contents are replaced on the next Write.
        /// </summary>
        private readonly MemoryStream dataWriteStream = new MemoryStream();

        /// <summary>
        /// syncObjRead guards channel reads and the start of an async read, and syncObjWrite guards
        /// the write buffer and the channel write. Write takes syncObjRead while it already holds
        /// syncObjWrite.
        /// </summary>
        private readonly object syncObjRead = new object();
        private readonly object syncObjWrite = new object();
        #endregion

        #region Constructors
        public MbusProtocolAsync(ICommunicationAsync communication)
            : base(communication)
        {
        }
        #endregion

        #region Events invoking
        private void InvokeOnDataSend(ObjEventArgs arg)
        {
            CommonHandlers.OnDataSendHandler evnt = OnDataSend;
            if (evnt != null)
                evnt(this, arg);
        }
        #endregion

        #region Send Receive
        /// <summary>
        /// Without an MbusDataMasterSlave, the address defaults to 0xfe and FCB to false. A command
        /// not listed leaves objToSend null, so nothing is written, but OnDataSend still fires with
        /// a null item. Example: Send(91, new MbusDataMasterSlave(5, true)) writes MbusReqUd2(5,
        /// true).
        /// </summary>
        public override void Send(int commandIn, object dataIn)
        {
            MbusRWItemBase objToSend = null;
            MbusDataMasterSlave data = dataIn as MbusDataMasterSlave;

            byte addr = 0xfe;
            // Length argument passed only to the command-592 telegram.
            byte datalengthLongSend = 1;
            bool bFcb = false;

            if (data != null)
            {
                addr = data.Address;
                bFcb = data.FCB;
            }

            command = commandIn;
            switch (command)
            {
                case 64:
                    objToSend = new MbusSndNke(addr);
                    break;
                case 80:
                    objToSend = new MbusSndUdApr(addr, bFcb);
                    break;
                case 592:
                    objToSend = new MbusSndUdAps(addr, MbusSndUdAps.ResetSubcode.All, datalengthLongSend, bFcb);
                    break;
                case 90:
                    objToSend = new MbusReqUd1(addr, bFcb);
                    break;
                case 91:
                    objToSend = new MbusReqUd2(addr, bFcb);
                    break;
            }

            if (objToSend != null)
                Write(objToSend);

            ObjEventArgs evnt = new ObjEventArgs(command, objToSend);
            InvokeOnDataSend(evnt);
        }

        /// <summary>
        /// When not cancelled, an item that is null or not an MbusRWItemBase throws
        /// NotSupportedException before anything is touched. A missing communication throws
        /// InvalidOperationException only after the item has been encoded into the buffer.
        /// </summary>
        public void Write(object objItem)
        {
            if (CancellationPending == false)
            {
                MbusRWItemBase mbusItem = objItem as MbusRWItemBase;
                if (mbusItem == null)
                    throw new NotSupportedException(MultiLang.ml.ml_string(157, "Objekt muss von MbusRWItemBase geerbt werden und != Null sein"));


                lock (syncObjWrite)
                {
                    // Rewinding and SetLength(0) empty the buffer, so bytes from a longer earlier
                    // telegram cannot trail the new one.
                    dataWriteStream.Seek(0, SeekOrigin.Begin);
                    dataWriteStream.SetLength(0);
                }

                using (MbusStreamWriter ms = new MbusStreamWriter(dataWriteStream))
                {
                    mbusItem.Write(ms);
                }



            }
            else
            {
            }

            if (communication != null)
            {
                // looks superfluous, but cancellation can occur while in code above => so looking again
                if (CancellationPending == false)
                {
                    lock (syncObjWrite)
                    {
                        // Rewinds seekable channels so that every telegram is written from
                        // position 0.
                        if (communication.CanSeek)
                            communication.Position = 0;

                        // GetBuffer returns the whole internal array, which can be longer than the
                        // data, so the real length is passed explicitly.
                        communication.Write(dataWriteStream.GetBuffer(), (int)dataWriteStream.Length);

                        if (communication.CanReadAsync)
                        {
                            lock (syncObjRead)
                            {
                                // The reply read is started right after the write while both locks
                                // are held, so the locked read in Receive cannot run between
                                // sending and arming the read.
                                ReadAsyncStart();
                            }
                        }


                    }     // lock
                }
                else
                {
                }


            }
            else
                throw new InvalidOperationException(MultiLang.ml.ml_string(158, " Versuch Daten an eine nicht definierte Kommunikation zu senden (== null)"));
        }

        /// <summary>
        /// Returns the parsed object or null. commandOut is -1 when nothing was recognised or
        /// cancellation is pending, -3 when the channel read returned -1, and otherwise a code
        /// taken from the frame. dataOut is an MbusDataSlaveMaster for long and short frames and
        /// stays null for the single-character reply.
        /// </summary>
        public override object Receive(out int commandOut, out object dataOut)
        {
            commandOut = -1;
            object objRead = null;

            byte[] storeData = null;
            int amount = 0;
            dataOut = null;

            if (CancellationPending == false)
            {
                lock (syncObjRead)
                {
                    if (communication != null && communication.CanSeek)
                        communication.Position = 0;

                    if (communication != null)
                        amount = communication.Read(out storeData);
                }

                // A read count of -1 becomes commandOut -3; the bytes are then not parsed, because
                // amount is not positive.
                if (amount == -1)
                {
                    commandOut = -3;
                    dataOut = null;
                }

                if (storeData != null && amount > 0)
                {
                    MbusDataContainer dataContainer = new MbusDataContainer();
                    using (MbusStreamReader binReader = new MbusStreamReader(storeData, amount))
                    {
                        // Any exception while parsing leaves objRead null, so no frame case below
                        // runs.
                        try
                        {
                            dataContainer.Parse(binReader);
                            objRead = dataContainer.Data;
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                if (objRead != null && objRead is MbusItemBase)
                {
                    // The cases cast the item to MbusLongFrame (269), MbusShortFrame (267) and
                    // MbusSingleChar (266).
                    int objReadType = (objRead as MbusItemBase).ItemId;
                    switch (objReadType)
                    {
                        //////////////////////////////////// Frame Typ L ////////////////////////////////////
                        case 269:
                            MbusLongFrame long_frame_fcb = objRead as MbusLongFrame;

                            int fcb_CILocation = 0;

                            if (long_frame_fcb != null)
                            {
                                if (long_frame_fcb.UserData != null)
                                {
                                    // The user-data Id picks the reply code. Without user data it
                                    // stays 0, no case matches, and commandOut stays -1.
                                    fcb_CILocation = (int)long_frame_fcb.UserData.Id;
                                }

                                switch (fcb_CILocation)
                                { 
                                    case 0x72:
                                        // Example: Id 0x72 gives commandOut 114, plus address, ACD
                                        // and DFC from MbusSlaveAnswerShort built on the A and C
                                        // fields, together with the user data.
                                        commandOut = 114;
                                        MbusSlaveAnswerShort lfvar = new MbusSlaveAnswerShort(long_frame_fcb.AField, long_frame_fcb.CField);
                                        dataOut = new MbusDataSlaveMaster(lfvar.Address, lfvar.Acd, lfvar.Dfc, long_frame_fcb.UserData);
                                        break;
                                    case 0x08:
                                        commandOut = 8;
                                        MbusSlaveAnswerShort lfvar2 = new MbusSlaveAnswerShort(long_frame_fcb.AField, long_frame_fcb.CField);
                                        dataOut = new MbusDataSlaveMaster(lfvar2.Address, lfvar2.Acd, lfvar2.Dfc, long_frame_fcb.UserData);
                                        break;

                                    case 0x70:
                                        commandOut = 112;
                                        MbusSlaveAnswerShort lfvar3 = new MbusSlaveAnswerShort(long_frame_fcb.AField, long_frame_fcb.CField);
                                        // For Id 0x70, ACD and DFC are set to false instead of
                                        // being taken from the C field.
                                        dataOut = new MbusDataSlaveMaster(lfvar3.Address, false, false, long_frame_fcb.UserData);
                                        break;

                                    case 0x271:
                                        commandOut = 625;
                                        MbusSlaveAnswerShort lfvar4 = new MbusSlaveAnswerShort(long_frame_fcb.AField, long_frame_fcb.CField);
                                        dataOut = new MbusDataSlaveMaster(lfvar4.Address, lfvar4.Acd, lfvar4.Dfc, long_frame_fcb.UserData);
                                        break;
                                }
                            }

                            break;
                        //////////////////////////////////// Frame Typ S ////////////////////////////////////
                        case 267:
                            MbusShortFrame short_frame = objRead as MbusShortFrame;

                            // A C field of 113 is reported as commandOut 113 with both flags
                            // false, before SlaveCommand is examined.
                            if (short_frame.CField == 113)
                            {
                                commandOut = 113;
                                dataOut = new MbusDataSlaveMaster(short_frame.AField, false, false);
                                break;
                            }

                            // SlaveCommand 0 and 1 map to commandOut 0 and 1, with flags from
                            // MbusSlaveAnswerShort and no user data; any other value leaves
                            // commandOut at -1.
                            int fcb_CI = short_frame.SlaveCommand;

                            switch (fcb_CI)
                            {
                                ////////////// ACK ////////////
                                case 0:
                                    commandOut = 0;
                                    MbusSlaveAnswerShort sfvar = new MbusSlaveAnswerShort(short_frame.AField, short_frame.CField);
                                    dataOut = new MbusDataSlaveMaster(sfvar.Address, sfvar.Acd, sfvar.Dfc);
                                    break;

                                ////////////// NAK ////////////
                                case 1:
                                    commandOut = 1;
                                    MbusSlaveAnswerShort sfva = new MbusSlaveAnswerShort(short_frame.AField, short_frame.CField);
                                    dataOut = new MbusDataSlaveMaster(sfva.Address, sfva.Acd, sfva.Dfc);
                                    break;
                            }

                            break;
                        case 266:
                        MbusSingleChar single_char = objRead as MbusSingleChar;
                            int sc = single_char.SingleChar;
                            switch (sc)
                            {
                                ////////////// ACK ////////////
                                case 0xE5:
                                    // Only the 0xE5 character is recognised; dataOut stays null in
                                    // this case.
                                    commandOut = 0xE5;
                                    break;
                                    }
                            break;
                    }
                }
            }
            return objRead;
        }
        #endregion

        #region Properties
        public override ICommunicationAsync Communication
        {
            get
            {
                return (communication);
            }

            set
            {
                communication = value;
            }
        }

        /// <summary>
        /// Reads straight from communication, so Communication has to be set first.
        /// </summary>
        public override bool DataReady
        {
            get { return communication.DataReady; }
        }

        public override int Id
        {
            get
            {
                return 1;
            }
        }
        #endregion
    }
}
