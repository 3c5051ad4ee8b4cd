using Communications.Common;
using CommonTools;
using StateMaschine;
using MbusLib;

namespace MBusInteractionLib
    {
    /// <summary>
    /// Super state implements mbus subframe as single state for mbus superframe
    /// </summary>
    public class MbusSuperState : MbusState
        {

        /// <summary>
        /// ms timeout value for the waiting after a DISCONNECT may be required
        /// all kind of test requires a longer (almost infinite) timeout
        /// </summary>
        private const int DEBUG_WAIT_FINISH_TIMEOUT = 300000;
        /// <summary>
        /// normal timeout value for the waiting after a DISCONNECT may be required
        /// </summary>
        private const int WAIT_FINISH_TIMEOUT = 30000;

        /// <summary>
        /// inform a received data target
        /// </summary>
        public event CommonHandlers.OnDataRecievedHandler OnDataReceived;
        /// <summary>
        /// inform a finish state target
        /// </summary>
        public event CommonHandlers.OnStateFinishedHandler OnFinished;
        public event CommonHandlers.OnErrorHandler OnError;

        /// <summary>
        /// inform a received data target
        /// </summary>
        public event CommonHandlers.OnAnswerReceived OnAnswerReceived;
        /// <summary>
        /// reference to state maschine
        /// consists of all mbus states for one tree state
        /// </summary>
        protected StateMaschine.StateMachine stateMaschine = null;
        /// <summary>
        /// reference to start state
        /// </summary>
        protected StateMaschine.State startState = null;
        /// <summary>
        /// reference to end state
        /// </summary>
        protected StateMaschine.State endState = null;

        /// <summary>
        /// ctor
        /// </summary>
        protected MbusSuperState()
        {
        }
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="stateId">unique id to find the mbus tree state</param>
        /// <param name="protocol">reference to the protocol</param>
        public MbusSuperState(int stateId, ProtocolAsyncBase protocol,MbusStateData stateData)
            : base(stateId, protocol, stateData) 
            {
            }

        /// <summary>
        /// Invoke an EH if data has been received
        /// </summary>
        /// <param name="arg"></param>
        protected void InvokeOnDataReceived(ObjEventArgs arg)
            {
            if (OnDataReceived != null)
                OnDataReceived(this, arg);
            }

        /// <summary>
        /// Invoke an EH if finished
        /// </summary>
        /// <param name="arg"></param>
        protected void InvokeOnFinished(IntEventArgs arg)
            {
            if (OnFinished != null)
                OnFinished(this, arg);
            }

        /// <summary>
        /// Invoke an EH if an answer has been received
        /// </summary>
        /// <param name="arg"></param>
        private void InvokeOnAnswerReceived(IntEventArgs arg)
            {
            if (OnAnswerReceived != null)
                OnAnswerReceived(this, arg);
            }

        /// <summary>
        /// Invoke an EH if an error has been occurred
        /// </summary>
        /// <param name="arg"></param>
        protected void InvokeOnError(ErrorEventArgs arg)
        {
            if (OnError != null)
                OnError(this, arg);
        }

        /// <summary>
        /// Handle a received master or slave
        /// </summary>
        /// <param name="arg"></param>
        protected void DoAnswerReceived(IntEventArgs arg)
            {
            InvokeOnAnswerReceived(arg);
            }

        /// <summary>
        /// used to control the flow sequence in major type of states
        /// eg, TransportApplicationMessage --> reaction on ERROR -->ReInit-->
        ///      TransportApplicationMessage 
        /// </summary>
        /// <param name="sender">reference to the state machine instance</param>
        /// <param name="e">containts exit state of the state machine</param>
        protected virtual void OnStateFinished(object sender, IntEventArgs e)
        {
        }

       /// <summary>
        /// Indicates the end of state maschine - the correspond state might be  finished now
        /// give the result to the upper layer via events
        /// </summary>
        /// <param name="sender">unused</param>
        /// <param name="e">state maschine exit code</param>
        private void stateMaschine_OnFinished(object sender, IntEventArgs e)
            {
            OnStateFinished(sender, e);
            // give inform upper layer
            InvokeOnFinished(e);
            }

        /// <summary>
        /// Inits the state maschine of interaction level
        /// Seems to be really a initialization, but this function is also used for a restart
        /// after a error event 
        /// </summary>
        public virtual void Run()
            {
            // init state
            Init();

            // call behavior of init state - here nothing happens
            OnEnterState(null);

            // call actual init state behavior, here we will build the whole state maschine
            //needs to be done each time because the underlying state maschine and FSM
            // objects are build in the init in every time
            OnDoState(null);

            // call exit
            OnExitState(null);
            }

        /// <summary>
        /// Starts the state maschine of interaction level
        /// </summary>
        /// <param name="condition">no use</param>
        public override void OnDoState(Condition condition)
            {
            if (CancellationPending)
                stateMaschine.BreakAsync();
            stateMaschine.Start();
            // wait until the state maschine has finished
            stateMaschine.WaitFinish();
            }


        /// <summary>
        /// Tracks exit status of internal maschine
        /// Implements the flow logic - which can be change by inheritance
        /// in case of required flow control sequence
        /// </summary>
        /// <param name="condion">-</param>
        public override void OnExitState(Condition condion)
            {
            // find correspond next state via state machine exit code
            if (stateMaschine != null)
                {
                switch (stateMaschine.ExitCode)
                    {
                    // DataOk
                    case MbusExitCode.ExitCodeDataOk:
                        ExitCondition = MbusCondition.DefDataOk;
                        break;

                    // Timeout
                    case MbusExitCode.ExitCodeTimeout:
                        ExitCondition = MbusCondition.DefWaitData;
                        break;

                    // Break
                    case MbusExitCode.ExitCodeBreak:
                        ExitCondition = Condition.DefExitOnBreak;
                        break;

                    default:
                        ExitCondition = MbusCondition.DefDataNotOk;
                        break;
                    }
                }
            }

        /// <summary>
        /// state maschine will be break async too
        /// </summary>
        public override void BreakAsync()
            {
            // BreakAsync is used to abort the FSM and the mbusinteraction internal state maschine
            base.BreakAsync();
            if (stateMaschine != null)
                {
                stateMaschine.BreakAsync();
                }
            }

        /// <summary>
        /// forwards the evaluated break to the state maschine
        /// </summary>
        public virtual void BreakAsyncEvaluated()
            {

            if (stateMaschine != null)
                {
                stateMaschine.BreakAsyncEvaluated();
                }
            }

        /// <summary>
        /// trace all state maschine states
        /// </summary>
        /// <param name="wasInit"></param>
        public void TraceStates(bool wasInit)
            {
            if (wasInit == true)
                {
                StateMaschine.StateMachine stateMaschineState = stateMaschine;
                if (stateMaschineState != null)
                    {
                    stateMaschineState.TraceStates();
                    }
                }
            }


        }
    }
