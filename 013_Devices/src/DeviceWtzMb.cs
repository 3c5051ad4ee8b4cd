using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using MBusInteractionLib;
using Communications.Common;
using CommonTools;


namespace Devices
{
    public class DeviceWtzMb : DeviceWtzMbBase
    {
        /// <summary>
        /// Sticky -1
        /// </summary>
        protected int expectedDevData = -1;

        /// <summary>
        /// Set while deriving data from meter.
        /// </summary>
        private bool readProcessRunning = false;

        private BackgroundWorker runInitThread = null;

        private BackgroundWorker runReceiverThread = null;

        private MbusInitSubState initState = null;

        private MbusReceiverSubState receiverState = null;

        private MbusStateData stateData = new MbusStateData();

        #region Constructor
        public DeviceWtzMb()
        {
        }
        #endregion

        #region DeviceWTZ_MB Methods

        /// <summary>
        /// Start Initialisation-Cycle
        /// => Get Mob-Data
        /// </summary>
        public override void StartReading()
        {
            if (protocol == null)
            {
                throw new ConstraintException("You must set Protocol property before this action. Possible reason - is no connection to device.");
            }
            if (!ReadProcessRunning)
            {
                base.StartReading();

                // Reset stateData para
                stateData.SetBroadcastAddress();

                readProcessRunning = true;
                if (initState == null)
                {
                    initState = new MbusInitSubState(protocol, stateData);
                    initState.OnDataReceived += initState_OnDataReceived;
                    initState.OnOkDataReceived += new EventHandler<EventArgs>(initState_OnOkDataReceived);
                    initState.OnFinished += this.initState_OnFinished;
                    initState.OnAnswerReceived += initState_OnAnswerReceived;
                    initState.OnError += initState_OnError;
                }

                if (runInitThread == null)
                {
                    runInitThread = new BackgroundWorker();
                }
                if (runInitThread != null && !runInitThread.IsBusy)
                {
                    runInitThread.WorkerSupportsCancellation = true;
                    this.runInitThread.DoWork += this.runInitThread_DoWork;
                    this.runInitThread.RunWorkerCompleted += this.runInitThread_RunWorkerCompleted;

                    // Run init sub state in background thread.
                    this.runInitThread.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Event after init state finish.
        /// Red event -> Start receiver state thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void initState_OnFinished(object sender, IntEventArgs e)
        {
            try
            {
                if (e.IntData == (int)DevReadExitCode.ReadOk)
                {
                    if (this.runReceiverThread == null)
                    {
                        this.runReceiverThread = new BackgroundWorker();
                    }

                    if (receiverState == null)
                    {
                        stateData.SetBroadcastAddress();

                        receiverState = new MbusReceiverSubState(protocol, stateData);
                        this.receiverState.ClearCancellationState();

                        receiverState.OnDataReceived += this.receiverState_OnDataReceived;
                        receiverState.OnOkDataReceived += this.receiverState_OnOkDataReceived;
                        receiverState.OnFinished += this.receiverState_OnFinished;
                        receiverState.OnFinishedWithError += receiverState_OnFinishedWithError;
                        receiverState.OnAnswerReceived += receiverState_OnAnswerReceived;
                        receiverState.OnError += receiverState_OnError;
                    }

                    if (runReceiverThread != null && !runReceiverThread.IsBusy)
                    {
                        this.runReceiverThread.WorkerSupportsCancellation = true;
                        this.runReceiverThread.DoWork += this.runReceiverThread_DoWork;
                        this.runReceiverThread.RunWorkerCompleted += this.runReceiverThread_RunWorkerCompleted;

                        // Run receiver sub state in background thread.
                        this.runReceiverThread.RunWorkerAsync();
                    }
                }
                else
                {
                    InitialisationError(e);
                }
            }
            catch (Exception ex)
            {
                var msgBox = new ErrorEventArgs(ex, 0, ErrorEventArgs.Severity.Error);      
                InvokeOnError(msgBox);
                InvokeOnReadFinished(e);
                readProcessRunning = false;
            }
            finally
            {
                // Den vorher ein OnError auslaesst (z.B. Kabel raus), muss der Cancelstate in jedem Fall ausgefuehrt werden.
                if (CancellationPending && runReceiverThread != null)
                {
                    runReceiverThread.CancelAsync();

                    // 03.06.16. Durch Abbrechen den Receiver running zum Stopen bewegen. Darum muss man beim vorigen Zustand CancellationPending nachfragen und hier nicht.
                    if (receiverState != null)
                    {
                        // Nach einem Error ist die Warteloopabbruchmarke immer noch gesetzt!
                        receiverState.BreakAsyncEvaluated();
                    }                 
                }
            }
        }

        private void initState_OnOkDataReceived(object sender, EventArgs e)
        {
            var doEvt = new ObjEventArgs(stateData.UserData);
            InvokeOnReadMobCompleted(doEvt);
        }

        /// <summary>
        /// Event data recieved coming from init-thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void initState_OnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnReadAnswerCompleted(e);
        }

        /// <summary>
        /// Reports that the device could not be initialized and finishes the read process.
        /// </summary>
        /// <param name="finishArgs"></param>
        private void InitialisationError(IntEventArgs finishArgs)
        {
            var arg = new ErrorEventArgs((int)DeviceWtzMbBase.Errors.MbusCantInitializeDevice, ErrorEventArgs.Severity.Error);
            InvokeOnError(arg);
            InvokeOnReadFinished(finishArgs);
            readProcessRunning = false;
        }

        void receiverState_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void PlayAnswerSound(IntEventArgs arg)
        {
        }

        private void receiverState_OnAnswerReceived(object sender, IntEventArgs arg)
        {
            PlayAnswerSound(arg);
        }

        void receiverState_OnFinishedWithError(object sender, IntEventArgs arg)
        {
            var msgBox = new ErrorEventArgs((int)DeviceWtzMbBase.Errors.MbusCantReadData, ErrorEventArgs.Severity.Error);
            InvokeOnError(msgBox);
        }

        /// <summary>
        /// Event while data receiving coming from thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void receiverState_OnDataReceived(object sender, ObjEventArgs e)
        {
            InvokeOnReadAnswerCompleted(e);
        }

        /// <summary>
        /// Event after init state finish.
        /// - Getting result (data will be raised by event (OnDataRecieved)).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void receiverState_OnOkDataReceived(object sender, EventArgs e)
        {
            var doEvt = new ObjEventArgs(stateData.UserData);
            InvokeOnReadDevCompleted(doEvt);
        }

        /// <summary>
        /// Event while receiver state internally finished.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        private void receiverState_OnFinished(object sender, IntEventArgs e)
        {
            try
            {
                this.readProcessRunning = false;

                InvokeOnReadFinished(e);
                if (e.IntData != (int)DevReadExitCode.ReadOk
                    && e.IntData != (int)DevReadExitCode.GetUserAbort
                    && e.IntData != (int)DevReadExitCode.StopByCancel)
                {
                    // Raise the event by using the () operator.
                    var msgBox = new ErrorEventArgs((int)DeviceWtzMbBase.Errors.MbusCantReadData, ErrorEventArgs.Severity.Error);
                    InvokeOnError(msgBox);
                }
            }
            catch (Exception ex)
            {
                ErrorEventArgs arg = new ErrorEventArgs(ex, 0, ErrorEventArgs.Severity.Error); 
                InvokeOnError(arg);
                InvokeOnReadFinished(e);
                readProcessRunning = false;
            }
        }

        /// <summary>
        /// => alle OnError des thread abfangen und melden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        void initState_OnError(object sender, ErrorEventArgs arg)
        {
            InvokeOnError(arg);
        }

        private void initState_OnAnswerReceived(object sender, IntEventArgs arg)
        {
            PlayAnswerSound(arg);
        }

        #region InitState

        private void runInitThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            runInitThread.DoWork -= this.runInitThread_DoWork;
            runInitThread.RunWorkerCompleted -= this.runInitThread_RunWorkerCompleted;
            runInitThread = null;

            initState.OnDataReceived -= this.initState_OnDataReceived;
            initState.OnOkDataReceived -= this.initState_OnOkDataReceived;
            initState.OnFinished -= this.initState_OnFinished;
            initState = null;

            if (e.Error != null)
            {
                InvokeOnError(new ErrorEventArgs(e.Error, 0, ErrorEventArgs.Severity.Error));
                InvokeOnReadFinished(new IntEventArgs(StateMaschine.DefaultExitCondition.EXIT_ON_ERROR));
                readProcessRunning = false;
            }
        }


        /// <summary>
        /// InitSubState run in thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void runInitThread_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (initState != null)
            {
                if (readProcessRunning)
                {
                    // Turn over command to MBus State Machine.
                    initState.Run();
                }
            }
        }

        #endregion

        #region ReceiverState

        private void runReceiverThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Init exception cause receiver not running.
            if (readProcessRunning)
            {
                var msgBox = new ErrorEventArgs((int)DeviceWtzMbBase.Errors.MbusCantReadData, ErrorEventArgs.Severity.Error);
                InvokeOnError(msgBox);
            }
            else
            {
                if (runReceiverThread != null)
                {
                    runReceiverThread.DoWork -= this.runReceiverThread_DoWork;
                    runReceiverThread.RunWorkerCompleted -= this.runReceiverThread_RunWorkerCompleted;
                }

                runReceiverThread = null;

                if (receiverState != null)
                {
                    receiverState.OnDataReceived -= receiverState_OnDataReceived;
                    receiverState.OnOkDataReceived -= receiverState_OnOkDataReceived;
                    receiverState.OnFinished -= receiverState_OnFinished;
                }
                receiverState = null;
            }
        }

        /// <summary>
        /// ReceiverState run in thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void runReceiverThread_DoWork(object sender, DoWorkEventArgs e)
        {
            if (receiverState != null)
            {
                if (readProcessRunning)
                {
                    if (CancellationPending)
                    {
                        // 03.06.16 Durch Abbrechen den Receiver running zum Stopen bewegen. Darum muss man beim vorigen Zustand CancellationPending nachfragen und hier nicht.
                        // Nach einem Error ist die Warteloopabbruchmarke immer noch gesetzt!
                        receiverState.BreakAsync();
                    }
 
                    // Turn over command to MBus State Machine.
                    receiverState.Run();
                }
            }
        }

        #endregion

        public override void CancelReadAsync()
        {
            base.CancelReadAsync();

            if (runInitThread != null)
            {
                // Den Thread terminiert setzen und das Ende melden.
                runInitThread.CancelAsync();
            }

            if (runReceiverThread != null)
            {
                // Den Thread terminiert setzen und das Ende melden.
                runReceiverThread.CancelAsync();
            }

            // Wichtig: Den State terminiert setzen, weil BackgroundWorker kann 10ms for "Cancel" Flag check.  
            if (initState != null)
            {
                initState.BreakAsyncEvaluated();
            }
            if (receiverState != null)
            {
                receiverState.BreakAsyncEvaluated();
            }
        }

        #region Events

        public event CommonHandlers.OnDataSendHandler OnSendCommand;
        private void InvokeOnSendCommand(ObjEventArgs arg)
        {
            // Raise the event by using the () operator.
            if (OnSendCommand != null)
            {
                OnSendCommand(this, arg);
            }
        }

        protected override void ProtocolOnDataSend(object sender, ObjEventArgs arg)
        {
            InvokeOnSendCommand(arg);
        }

        protected override void DeviveOnErrorFired(ErrorEventArgs arg)
        {
            readProcessRunning = false;
        }


        #endregion

        #endregion

        #region DeviceWtzMbBase Members

        public Boolean ReadProcessRunning { get { return readProcessRunning; } }

        #endregion


    }
}
