/*
 * Simulates the bus side of a meter conversation. Write stores the master's request frame, and
 * Read parses it and picks the command field by frame type. GetAnswer then serializes the next
 * scripted reply into a reused output stream. A request that does not match the script clears
 * Valid and is answered with a random confirmation. When Delay is positive, Read only sleeps in
 * slices, checking the volatile flag that BreakAsync sets, and returns no data.
 */
using System;
using System.IO;
using MbusLib;

namespace MBusInteractionLib
{
    public class TestCommunicationBase
    {
        public const int DEVICE_ADDRESS = 0x37;

        /// <summary>
        /// Holds only the latest request: Write truncates it, while WriteByte appends to it.
        /// </summary>
        MemoryStream dataStream = new MemoryStream();

        /// <summary>
        /// Reused for every answer, so the array Read hands out is overwritten by the next answer.
        /// </summary>
        MemoryStream outputStream = new MemoryStream();

        ScenarioSequence answers = null;

        int receivingDataDelay = 0;
        /// <summary>
        /// Volatile so that a flag set by BreakAsync is seen by the sleeping loop in Read.
        /// </summary>
        volatile bool cancellationPending = false;

        /// <summary>
        /// Starts true and is only ever set to false, by GetAnswer on the first unexpected request.
        /// </summary>
        bool valid = true;

        CommonTools.TimeTracer timeTracer = new CommonTools.TimeTracer();

        public TestCommunicationBase(ScenarioSequence answers)
        {
            this.answers = answers;
        }

        public int Read(out byte[] buffer)
        {
            int dataLength = 0;
            int len = 0;
            byte[] buff = null;
            if (receivingDataDelay > 0)
            {
                // The delay is split into ten sleeps, checking for cancellation before each; for
                // example, Delay 250 gives ten 25 ms sleeps. Integer division makes a Delay below
                // 10 sleep zero milliseconds each time.
                int delayPieceCtn = 10;
                int sleepInMs = receivingDataDelay / delayPieceCtn;
                for (int i = 0; i < delayPieceCtn; i++)
                {
                    if (cancellationPending)
                    {
                        // The cancellation is consumed here, so a later BreakAsync is needed to
                        // cut the next delayed read short.
                        ClearCancellationState();
                        break;
                    }
                    System.Threading.Thread.Sleep(sleepInMs);
                }
                buffer = null;
                return 0;
            }
            else
            {
                if (dataStream.Length > 0)
                {
                    // Rewind, because Write leaves the position at the end of the request.
                    dataStream.Position = 0;

                    MbusDataContainer dt = new MbusDataContainer();
                    using (MbusStreamReader reader = new MbusStreamReader(dataStream))
                    {
                        dt.Parse(reader);
                    }

                    if (dt.Data != null)
                    {
                        MbusRWItemBase it = dt.Data;
                        if (it.ItemId == (int)MbusFrameTypes.ShortFrame)
                        {
                            MbusShortFrame sf = it as MbusShortFrame;
                            if (sf != null)
                            {
                                buff = GetAnswer(sf.MasterCommand, out len);
                            }
                        }
                        else if (it.ItemId == (int)MbusFrameTypes.ControlFrame)
                        {
                            MbusControlFrame cf = it as MbusControlFrame;
                            if (cf != null)
                            {
                                buff = GetAnswer(cf.MasterCommand, out len);
                            }
                        }
                        else if (it.ItemId == (int)MbusFrameTypes.LongFrame)
                        {
                            // A long frame is read through MbusControlFrame and matched on its
                            // CiField. If the cast fails, buff stays null and Read returns 0.
                            MbusControlFrame mf = it as MbusControlFrame;

                            if (mf != null)
                            {
                                buff = GetAnswer(mf.CiField, out len);
                            }
                        }
                    }
                }
                else
                {
                    // With no request stored, the answer scripted for command 0 is requested.
                    buff = GetAnswer(0, out len);
                }

                // buff stays null for an unknown frame type or an empty parse, leaving the length
                // at 0.
                if (buff != null)
                {
                    dataLength = len;
                }

                buffer = buff;

                return dataLength;
            }
        }

        public void Write(byte[] buffer, int length)
        {
            timeTracer.Restart();

            dataStream.SetLength(0);

            dataStream.Write(buffer, 0, length);
        }

        public int ReadByte()
        {
            return dataStream.ReadByte();
        }

        byte[] GetAnswer(int forMasterCommand, out int dataLength)
        {
            MbusRWItemBase it = null;

            // Each call asks answers for a step, whether or not the reply then matches.
            TestStep step = answers.Get();

            // Only the low byte of the key is compared; for example, key 0x153 matches command
            // 0x53. Steps marked MasterData never match here.
            if (step != null && (step.Answer.Key & 0xFF) == forMasterCommand && !step.MasterData)
            {
                it = step.Answer.Value;
            }
            else
            {
                valid = false;

                // A new Random is created per call, seeded from the clock, so calls in quick
                // succession can pick the same reply.
                Random r = new Random();
                switch (r.Next(3))
                {
                    case 0:
                        it = new MbusCnfAck(DEVICE_ADDRESS);
                        break;

                    case 1:
                        it = new MbusCnfNack(DEVICE_ADDRESS);
                        break;

                    default:
                        it = new MbusCnfE5();
                        break;
                }
            }

            // Answers other than long frames are written and parsed back, so the reply is the
            // object the library would decode from those bytes.
            if (it != null && it.ItemId != (int)MbusFrameTypes.LongFrame) //workaround of CWI-458 prefix in Long frames should be null???
            {
                MemoryStream ms = new MemoryStream();
                using (MbusStreamWriter writer = new MbusStreamWriter(ms))
                {
                    it.Write(writer);
                }
                ms.Position = 0;

                MbusDataContainer cont = new MbusDataContainer();
                using (MbusStreamReader reader = new MbusStreamReader(ms))
                {
                    cont.Parse(reader);
                }

                it = cont.Data;
            }
            //end of workaround
            
            outputStream.Position = 0;
            // Truncate so that a shorter answer leaves no stale bytes inside the reported length.
            outputStream.SetLength(0);

            using (MbusStreamWriter writer = new MbusStreamWriter(outputStream))
            {
                it.Write(writer);
            }

            dataLength = (int)outputStream.Length;
            // GetBuffer returns the underlying array, which can be longer than dataLength; callers
            // must use the returned length.
            return outputStream.GetBuffer();
        }

        public void WriteByte(byte value)
        {
            dataStream.WriteByte(value);
        }

        public virtual void ClearCancellationState()
        {
            cancellationPending = false;
        }

        /// <summary>
        /// Affects only a Read in the delay path, which clears the flag when it sees it.
        /// </summary>
        public void BreakAsync()
        {
            cancellationPending = true;
        }

        public bool CancellationPending
        {
            get
            {
                return cancellationPending;
            }
        }

        public long Position
        {
            get
            {
                return dataStream.Position;
            }
            set
            {
                dataStream.Position = value;
            }
        }

        /// <summary>
        /// Always true, so callers never wait for data before reading.
        /// </summary>
        public bool DataReady
        {
            get
            {
                return true;
            }
        }

        public bool CanSeek
        {
            get
            {
                return true;
            }
        }

        public bool CanReadAsync
        {
            get
            {
                return false;
            }
        }

        public int Delay
        {
            get
            {
                return receivingDataDelay;
            }
            set
            {
                receivingDataDelay = value;
            }
        }

        /// <summary>
        /// False once any request went unanswered by the scenario.
        /// </summary>
        public bool Valid { get { return valid; } }
    }
}
