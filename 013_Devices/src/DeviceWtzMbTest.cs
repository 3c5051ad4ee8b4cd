/*
 * Test device that plays a fixed command list through the protocol, one command per received
 * answer. StartReading queues the init list 64, 80, 91 followed by 90, 592, 91 and sends the
 * first. After each answer the 300 ms timer sends the next, and an empty queue is refilled with
 * 90, 592, 91, so polling continues until command 112 is answered, CancelReadAsync runs, an error
 * is reported or Send finds no protocol. readProcessRunning gates both StartReading and the timer
 * restart.
 */
using System.Collections.Generic;
using CommonTools;
using MbusLib;
using Communications.Common;

namespace Devices
{
    public class DeviceWtzMbTest : DeviceWtzMbBase
    {
        private const int NextCommandDelay = 300;
        public event OnSendCommandHandler OnSendCommand;
        private readonly int[] commandSeqInit = new int[] {
            64,
            80, 
            91
        };
        private readonly int[] commandSeq = new int[] {
            90,
            592, 
            91
        };
        private Queue<int> runSeq = new Queue<int>();
        private System.Timers.Timer timerCommandStart;
        
        public delegate void OnSendCommandHandler(object sender, IntEventArgs arg);
        /// <summary>
        /// Routes the next 114 telegram: 0 after command 80 raises OnReadMobCompleted, 1 after 592
        /// raises OnReadDevCompleted; it stays -1 until either is sent.
        /// </summary>
        protected int expectedDevData = -1;
        private bool readProcessRunning = false;

        public DeviceWtzMbTest()
        {
            timerCommandStart = new System.Timers.Timer(NextCommandDelay);
            timerCommandStart.Elapsed += new System.Timers.ElapsedEventHandler(OnTimerEvent);
        }

        private void FillSeq(int[] commands)
        {
            foreach (int z in commands)
                runSeq.Enqueue(z);
        }
        void InvokeOnSendCommand(IntEventArgs arg)
        {
            OnSendCommandHandler evnt = OnSendCommand;
            if (evnt != null)
                evnt(this, arg);
        }
        void OnTimerEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Disabling first makes the timer fire once per re-enable, so each re-enable in
            // ProtocolOnDataRecieved leads to one command.
            timerCommandStart.Enabled = false;
            if (!CancellationPending)
            {
                if (runSeq.Count == 0)
                    FillSeq(commandSeq);
                if (runSeq.Count > 0)
                {
                    int cmd = runSeq.Dequeue();
                    Send(cmd);
                }
            }
        }
        public override void StartReading()
        {
            if (!readProcessRunning)
            {
                readProcessRunning = true;
                // Clearing drops leftovers from an earlier run so the init list always comes
                // first.
                runSeq.Clear();
                FillSeq(commandSeqInit);
                FillSeq(commandSeq);
                int cmd = runSeq.Dequeue();
                Send(cmd);
            }
        }
        public override void CancelReadAsync()
        {
            readProcessRunning = false;
            base.CancelReadAsync();
        }
        /// <summary>
        /// Any reported error stops rescheduling; the queue is kept until the next StartReading
        /// clears it.
        /// </summary>
        protected override void DeviveOnErrorFired(ErrorEventArgs arg)
        {
            readProcessRunning = false;
        }
        protected override void ProtocolOnDataRecieved(object sender, ObjEventArgs arg)
        {
            int command;
            object sendParam;
            object data = protocol.Receive(out command, out sendParam);
            ObjEventArgs eventArg = new ObjEventArgs(arg.IntData, data);
            InvokeOnReadAnswerCompleted(eventArg);

            // Only answers to command 114 carrying a telegram yield user data; the answer event
            // above fires for every command.
            if (command == 114)
            {
                MbusControlFrame frame = data as MbusControlFrame;
                if (frame != null && frame.Telegram != null)
                {

                    if (frame.Telegram != null )
                    {
                        eventArg = new ObjEventArgs(arg.IntData, frame.Telegram.UserData);
                        
                        if (expectedDevData==0)
                        {                          
                            InvokeOnReadMobCompleted(eventArg);
                        }
                        else
                        {
                            InvokeOnReadDevCompleted(eventArg);
                        }
                    }
                }
            }
            else if (command == 112)
            {
                // An answer to 112 ends the run: the flag is cleared before OnReadFinished fires
                // with 0, so no further command is scheduled.
                eventArg = new ObjEventArgs(arg.IntData, data);
                byte b = (byte)0;
                IntEventArgs readFinshedEventArg = new IntEventArgs(b);
                readProcessRunning = false;
                 InvokeOnReadFinished(readFinshedEventArg);
            }

            if (readProcessRunning)
            {
                timerCommandStart.Enabled = true;
            }
        }
        public void Send(int command)
        {
            if (protocol != null)
            {               
                // Other commands leave expectedDevData unchanged, so 90 and 91 keep the routing
                // chosen by the last 80 or 592.
                if (command == 592 || command == 80)
                {
                    expectedDevData = command == 592 ? 1 : 0;
                }
                IntEventArgs arg= new IntEventArgs(command);
                protocol.Send(command,sharedData);
                InvokeOnSendCommand(arg);
            }
            else
            {
                // Without a protocol the run stops and a DataNotAvailable warning is raised
                // instead of sending.
                readProcessRunning = false;
                InvokeOnError(new ErrorEventArgs((int)ErrorEventArgs.ErrorNumbers.DataNotAvailable,ErrorEventArgs.Severity.SeverityWarning));
            }
        }
    }
}
