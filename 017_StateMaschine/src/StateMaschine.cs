/*
 * Runs a queue-driven state machine in which each State runs on its own StateThread worker, and
 * Conditions raised by callers, timers or finishing states decide the next State. AddCondition and
 * the push-to-front helpers feed a shared queue guarded by syncObj. ProcessRaisedCondition takes
 * one condition at a time, asks the current state how to treat it, and either starts the next
 * state through CreateAndRunCurrState or ends the run through DoExit. When a state's worker
 * completes, its exit condition goes to the head of the queue, and OnExitThreadTimerHandler, run
 * on a pool thread, either evaluates the next condition or signals that nothing is left. Three
 * ManualResetEvents let callers block until a state finishes, until the machine is idle, or until
 * DoExit has run, and conditions only take effect after Start.
 */
using System;
using System.Threading;
using CommonTools;
using System.ComponentModel;
using System.Collections.Generic;

namespace StateMaschine
{
    /// <summary>
    /// Cloneable base carrying an integer id that the public constructor sets once and that cannot
    /// change afterwards.
    /// </summary>
    public class IdentObject : Cloneable
    {
        private readonly int id;
        public int Id { get { return id; } }
        public IdentObject(int id)
        {
            this.id = id;
        }

        /// <summary>
        /// For derived types that build themselves without an id, so the id keeps its default of 0.
        /// </summary>
        protected IdentObject()
            : base()
        {
        }
        /// <summary>
        /// Prints the id followed by the hash code, so two objects that share id 7 still print
        /// differently, as in "7(&lt;hash of first&gt;)" and "7(&lt;hash of second&gt;)".
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}({1})", id, GetHashCode());
        }
    }

    /// <summary>
    /// Owns the condition queue, the current and still-running state threads, a one-shot timeout
    /// timer and the wait events. Most shared fields are changed under syncObj, while condition
    /// evaluation is serialized separately by processRaisedConditionSyncObj.
    /// </summary>
    public class StateMachine : IDisposable, IErrorEvent
    {
        /// <summary>
        /// These are static, so every machine shares the same condition instances.
        /// SysStartCondition is passed to the start state, SysExitOnBreakCondition is pushed to the
        /// queue head by a user break, and SysTimeoutCondition is pushed there by the timeout
        /// timer.
        /// </summary>
        protected static readonly StartCondition SysStartCondition = new StartCondition();
        public static readonly ExitOnBreakCondition SysExitOnBreakCondition = new ExitOnBreakCondition();
        internal static readonly TimeoutCondition SysTimeoutCondition = new TimeoutCondition();
        public static TimeTracer timeTracer = new TimeTracer();

        /// <summary>
        /// Milliseconds a background worker waits for the current state to finish before it
        /// evaluates a condition anyway.
        /// </summary>
        const int STATE_FINISH_WAITING_TIMEOUT = 20000;
        /// <summary>
        /// Milliseconds DoExit blocks after breaking still-running states, giving them time to end
        /// before OnFinished is raised.
        /// </summary>
        const int WAIT_UNFINISHED_STATE_TIME = 5000;
        /// <summary>
        /// Delay in milliseconds before the one-shot emergency timer evaluates a condition that was
        /// pushed to the queue head and has not been handled by another path.
        /// </summary>
        public const int WAIT_EMERGENCY_EXECUTION = 2500;
        const int EXIT_THREAD_NOTIFY_DELAY = 1; //ms;
        /// <summary>
        /// Pending conditions. Normal conditions go to the tail, while timeout, break and state
        /// exit conditions go to the head; ProcessRaisedCondition removes one per call.
        /// </summary>
        private readonly Queue<Condition> raisedConditions = new Queue<Condition>();

        private State startState;
        /// <summary>
        /// Stays -1 until DoExit records a code: -1 after errors, -2 when the machine stopped
        /// because nothing was left to do, or the ExitId of a DefaultExitCondition.
        /// </summary>
        private int exitCode = -1;
        private State userStopState = null;
        /// <summary>
        /// Volatile so CounterFinishedStates can read it without the lock; the increment is still
        /// locked because ++ is not atomic.
        /// </summary>
        private volatile int finishedStates = 0;
        private readonly string name = "default";

        /// <summary>
        /// syncObj guards the queue, currentStateThread, runningStates and the timeout timer.
        /// processRaisedConditionSyncObj only ensures that two condition evaluations never overlap,
        /// and syncObj is taken inside it.
        /// </summary>
        private readonly object syncObj = new object();
        private readonly object processRaisedConditionSyncObj = new object();

        /// <summary>
        /// timeoutTimer is created disarmed and armed one-shot by SetTimeoutTimer;
        /// emergencyExecutionTimer is replaced by a new timer each time a condition is pushed to
        /// the queue head.
        /// </summary>
        private Timer timeoutTimer;
        private Timer emergencyExecutionTimer;

        /// <summary>
        /// The state whose conditions are evaluated; it becomes null once its worker has finished
        /// and no follow-up state has replaced it.
        /// </summary>
        private StateThread currentStateThread = null;
        /// <summary>
        /// Used as a set, with the same thread as key and value. It holds every state thread from
        /// creation until its completion has been handled, so older states still winding down after
        /// a transition stay listed and can be broken.
        /// </summary>
        private Dictionary<StateThread, StateThread> runningStates = new Dictionary<StateThread, StateThread>();

        /// <summary>
        /// started is true between Start and DoExit, and disposing turns ProcessRaisedCondition
        /// into a no-op. evaluatedBreak, once set, makes an accepted transition into a state with
        /// Id 1 break that state and flush the queue, and stateMaschineValid only ever goes from
        /// true to false.
        /// </summary>
        private bool disposing = false;
        private bool started = false;
        private bool evaluatedBreak = false;
        private bool exitIfNothingToDo = false;
        private bool stateMaschineValid = true;
        private const string WhoSendException = "**STM**";

        /// <summary>
        /// stateFinishWaiter is reset when a state starts or a condition is taken, and set when a
        /// state completes with nothing pending. stateNothingToDoWaiter starts signalled, so
        /// WaitNothingToDo returns at once before Start; allFinishedWaiter is only set by DoExit.
        /// </summary>
        private ManualResetEvent stateFinishWaiter = new ManualResetEvent(false);
        private ManualResetEvent stateNothingToDoWaiter = new ManualResetEvent(true);
        private ManualResetEvent allFinishedWaiter = new ManualResetEvent(false);

        private readonly object syncRemoveThreadObj = new object();
        /// <summary>
        /// Background workers keyed by hash code. Abort cancels them and their completion handler
        /// removes them, both under syncRemoveThreadObj.
        /// </summary>
        private Dictionary<int, BackgroundWorker> threads = new Dictionary<int, BackgroundWorker>();

        public event EventHandler<NewStateEventArgs> OnNewState;
        public event EventHandler<IntEventArgs> OnFinished;

        /// <summary>
        /// Always uses exit-if-nothing-to-do mode. Conditions added later are therefore not
        /// evaluated on the caller's thread, and the run ends with -2 once the current state
        /// finishes with an empty queue.
        /// </summary>
        public StateMachine(string name, State start, State stop)
        {
            this.name = name;
            userStopState = stop;
            Init(start, true);
        }

        /// <summary>
        /// With exitIfNothingTodo false, AddCondition evaluates immediately on the caller's thread,
        /// and the run continues until an exit condition or an error ends it.
        /// </summary>
        public StateMachine(State start, bool exitIfNothingTodo)
        {
            Init(start, exitIfNothingTodo);
        }

        private void Init(State start, bool exitIfNothingTodo)
        {
            ExitIfNothingToDo = exitIfNothingTodo;

            if (start == null)
            {
                throw new ArgumentNullException("start");
            }
            startState = start;

            // Due time -1 keeps the timer from firing until SetTimeoutTimer arms it.
            timeoutTimer = new Timer(TimeoutHandler, null, -1, -1);
        }

        private void StartEmergencyExecutionTimer()
        {
            // One-shot: fires once after WAIT_EMERGENCY_EXECUTION ms; the new timer replaces
            // whatever the field held before.
            lock (syncObj)
            {
                if (emergencyExecutionTimer != null)
                {
                    emergencyExecutionTimer.Dispose();
                }
                emergencyExecutionTimer = new Timer(StartEmergencyExecutionHandler, null, WAIT_EMERGENCY_EXECUTION, -1);
            }
        }

        /// <summary>
        /// Disarms without disposing. ProcessRaisedCondition and DoExit call this so the timer does
        /// not start another evaluation while one is running or after the run has ended.
        /// </summary>
        private void StopEmergencyExecutionTimer()
        {
            if (emergencyExecutionTimer != null)
            {
                emergencyExecutionTimer.Change(-1, -1);
            }
        }

        /// <summary>
        /// Acts only while not started. Setting the finish event first lets OnStateStarting see the
        /// previous state as finished and reset the event for the start state, which then runs with
        /// SysStartCondition. Because DoExit clears started, Start can later run the machine again
        /// from startState.
        /// </summary>
        public void Start()
        {
            if (!started)
            {
                lock (syncObj)
                {
                    started = true;
                }

                allFinishedWaiter.Reset();
                SetStateFinishWaiter(true);
                CreateAndRunCurrState(startState, SysStartCondition);
            }
        }

        public void WaitStateFinishing()
        {
            WaitStateFinishing(0);
        }

        /// <summary>
        /// A timeout of 0 or less waits without limit. The result of WaitOne is discarded, so a
        /// caller cannot tell a finished state from an expired timeout; the other two wait methods
        /// behave the same way.
        /// </summary>
        public void WaitStateFinishing(int timeout)
        {
            if (timeout > 0)
                stateFinishWaiter.WaitOne(timeout, false);
            else
                stateFinishWaiter.WaitOne();
        }

        /// <summary>
        /// Blocks until the current state has finished with no conditions queued, or until DoExit
        /// runs.
        /// </summary>
        public void WaitNothingToDo(int timeout)
        {
            if (timeout > 0)
                stateNothingToDoWaiter.WaitOne(timeout, false);
            else
                stateNothingToDoWaiter.WaitOne();
        }

        public void WaitFinish()
        {
            WaitFinish(0);
        }

        /// <summary>
        /// Released only by DoExit, which is reached through an exit condition, an error, or
        /// exit-if-nothing-to-do; Dispose does not set this event.
        /// </summary>
        public void WaitFinish(int timeout)
        {
            if (timeout > 0)
                allFinishedWaiter.WaitOne(timeout, false);
            else
                allFinishedWaiter.WaitOne();
        }

        private delegate void AsyncCallerAddConditionOnTopAsync(Condition condition);

        /// <summary>
        /// Runs the push-to-front on a thread-pool thread through the delegate's BeginInvoke, so
        /// the caller returns without waiting for the queue lock; Sleep(0) yields so the pool
        /// thread can start.
        /// </summary>
        private void AddConditionOnTopAsync(Condition condition)
        {
            AsyncCallerAddConditionOnTopAsync asyncCaller = new AsyncCallerAddConditionOnTopAsync(AddConditionOnTopAsyncWorker);
            IAsyncResult result = asyncCaller.BeginInvoke(condition, null, null);

            Thread.Sleep(0);
        }

        /// <summary>
        /// Synchronous variant, used by the completion handler so a state's exit condition is
        /// queued before the exit handler inspects the queue.
        /// </summary>
        private void AddConditionOnTop(Condition condition)
        {
            AddConditionOnTopAsyncWorker(condition);
        }

        /// <summary>
        /// Puts the condition at the head: with queue [A, B] and condition T, the old entries are
        /// copied, the queue is cleared, and it becomes [T, A, B]. It then arms the emergency
        /// timer, so T is evaluated within WAIT_EMERGENCY_EXECUTION ms even if no state completion
        /// or AddCondition call triggers an evaluation first.
        /// </summary>
        private void AddConditionOnTopAsyncWorker(Condition condition)
        {
            lock (syncObj)
            {
                Queue<Condition> queueCopy = new Queue<Condition>(raisedConditions);
                raisedConditions.Clear();

                raisedConditions.Enqueue(condition);

                foreach (Condition copiedCondition in queueCopy)
                {
                    raisedConditions.Enqueue(copiedCondition);
                }
            }

            StartEmergencyExecutionTimer();
        }

        /// <summary>
        /// Appends to the tail. Without exit-if-nothing-to-do, one condition is evaluated right
        /// away on the caller's thread; that is the head of the queue, which may be an older or
        /// pushed-to-front condition rather than this one. In exit-if-nothing-to-do mode the
        /// condition waits until a state completion drains the queue.
        /// </summary>
        public void AddCondition(Condition condition)
        {
            lock (syncObj)
            {
                raisedConditions.Enqueue(condition);
            }

            if (exitIfNothingToDo == false)
            {
                try
                {
                    ProcessRaisedCondition();
                }
                catch (Exception ex)
                {
                    // Errors are traced and handed back to the caller; the machine state is not
                    // changed here.
                    Utils.TraceException(WhoSendException, ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Arms the one-shot timeout: after aIntervalMsec ms TimeoutHandler runs, unless the
        /// current state's worker completes first, because its completion handler stops the timer.
        /// </summary>
        protected void SetTimeoutTimer(int aIntervalMsec)
        {
            lock (syncObj)
            {
                if (timeoutTimer != null)
                    timeoutTimer.Change(aIntervalMsec, -1);
            }
        }

        protected void StopTimeoutTimer()
        {
            lock (syncObj)
            {
                if (timeoutTimer != null)
                    timeoutTimer.Change(-1, -1);
            }
        }

        /// <summary>
        /// Emergency timer callback on a pool thread. It evaluates one queued condition; any
        /// exception is reported through OnError and, if the machine is still started, ends the run
        /// with -1.
        /// </summary>
        private void StartEmergencyExecutionHandler(object state)
        {
            try
            {
                ProcessRaisedCondition();
            }
            catch (Exception ex)
            {
                Utils.TraceException(WhoSendException, ex);

                InvokeOnError(new ErrorEventArgs(ex, 0, ErrorEventArgs.Severity.Error));
                if (started)
                    DoExit(-1);
            }
        }

        /// <summary>
        /// Tells the current state thread about the timeout first, then pushes SysTimeoutCondition
        /// to the queue head. A condition with Id 2 is treated as an exit without asking the state.
        /// </summary>
        private void TimeoutHandler(object state)
        {
            StateThread timedOutThread = currentStateThread;
            if (timedOutThread != null)
            {
                timedOutThread.OnTimeOut();

                // give this thread a chance to complete before the next transition may be created 
                Thread.Sleep(0);
            }

            AddConditionOnTopAsync(SysTimeoutCondition);
        }

        /// <summary>
        /// One-way switch: once set, an accepted transition into a state whose Id is 1 breaks that
        /// new state and flushes the queue; nothing in the class clears it again.
        /// </summary>
        public void BreakAsyncEvaluated()
        {
            evaluatedBreak = true;
        }

        public void BreakAsync()
        {
            BreakAsync(false);
        }

        /// <summary>
        /// Breaks every running state thread, then the current one. A user break (systemBreak
        /// false) also pushes SysExitOnBreakCondition to the queue head so the current state can
        /// transition on it; DoExit passes true, so shutting down adds no condition. Without a
        /// current thread, only the loop has an effect.
        /// </summary>
        public void BreakAsync(bool systemBreak)
        {
            try
            {
                List<KeyValuePair<StateThread, StateThread>> runningSnapshot;
                lock (syncObj)
                {
                    runningSnapshot = new List<KeyValuePair<StateThread, StateThread>>(runningStates);
                }
                foreach (KeyValuePair<StateThread, StateThread> running in runningSnapshot)
                {
                    running.Key.BreakAsync();
                }
            }
            catch (Exception)
            {
                // exception while breaking a running state
            }

            lock (syncObj)
            {
                if (currentStateThread != null)
                {
                    currentStateThread.BreakAsync();

                    if (systemBreak == false)
                    {
                        AddConditionOnTopAsync(SysExitOnBreakCondition);
                    }
                }
            }
        }

        private void InvokeOnFinished(IntEventArgs e)
        {
            EventHandler<IntEventArgs> handler = OnFinished;
            if (handler != null)
                handler(this, e);
        }
        
        private bool IsLastStateFinished()
        {
            // Non-blocking check: WaitOne with 0 ms returns the event's signalled state at once.
            bool done = stateFinishWaiter.WaitOne(0, false);
            return done;
        }

        private void SetStateFinishWaiter(bool set)
        {
            if (set)
            {
                stateFinishWaiter.Set();
            }
            else
            {
                stateFinishWaiter.Reset();
            }

            // Yields the time slice so threads waiting on the event get a chance to run.
            Thread.Sleep(0);
        }

        private void OnStateStarting()
        {
            if (IsLastStateFinished() == true)
            {
                // reset event causes stm to wait for this state to finish, before a next one will be rised
                SetStateFinishWaiter(false);
            }
            // Reset unconditionally, because a starting state means there is work again.
            stateNothingToDoWaiter.Reset();
        }

        private void DoWorkCurrState(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Completion handler for every state thread, whether current or already replaced. Only the
        /// current one stops the timeout timer and has its ExitCondition pushed to the queue head,
        /// after normal completion or cancellation alike; a replaced thread is only counted. An
        /// error is reported and marks the machine invalid, but no exit condition is queued and the
        /// run is not stopped here. Exit handling then continues on a pool thread.
        /// </summary>
        private void RunWorkerCompletedCurrState(object sender, RunWorkerCompletedEventArgs e)
        {
            StateThread thread = sender as StateThread;

            if (thread != null)
            {
                if (thread == currentStateThread)
                {
                    StopTimeoutTimer();
                }

                IncreaseStateExecutedCounter();
                if (e.Error != null)
                {
                    Utils.TraceException(WhoSendException, e.Error);
                    InvokeOnError(new ErrorEventArgs(e.Error, 0, ErrorEventArgs.Severity.Error));

                    stateMaschineValid = false;
                }
                else if (e.Cancelled && (thread == currentStateThread))
                {
                    Condition exitCondition = thread.ExitCondition;
                    if (exitCondition != null)
                    {
                        // current condition aborted, process exit condition
                        AddConditionOnTop(exitCondition);
                    }
                }
                // exit condition signalled
                else if (thread == currentStateThread)
                {
                    Condition exitCondition = thread.ExitCondition;
                    if (exitCondition != null)
                    {
                        AddConditionOnTop(exitCondition);
                    }
                }
            }

            if (thread != null)
            {
                AsyncCallerStateFinished asyncCaller = new AsyncCallerStateFinished(OnExitThreadAsyncHandler);
                IAsyncResult result = asyncCaller.BeginInvoke(thread, null, null);

                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Ends the run. The exit code is always recorded, but the rest happens only while started:
        /// leftover queued conditions mark the run invalid, running states get a system break while
        /// the calling thread blocks for WAIT_UNFINISHED_STATE_TIME ms, and OnFinished is raised.
        /// All three events are set in every case, so no waiter stays blocked.
        /// </summary>
        private void DoExit(int exitCodeIn)
        {
            StopEmergencyExecutionTimer();

            exitCode = exitCodeIn;
            if (started)
            {
                lock (syncObj)
                {
                    started = false;
                }
                if (raisedConditions.Count > 0)
                    stateMaschineValid = false;

                if (runningStates.Count > 0)
                {
                    BreakAsync(true);
                    Thread.Sleep(WAIT_UNFINISHED_STATE_TIME);
                }

                InvokeOnFinished(new IntEventArgs(exitCodeIn));
            }

            SetStateFinishWaiter(true);
            stateNothingToDoWaiter.Set();
            allFinishedWaiter.Set();
        }

        /// <summary>
        /// Skips only in exit-if-nothing-to-do mode, when the current thread is being cancelled and
        /// the same State object is requested again. Otherwise it marks a state as in progress,
        /// registers a new StateThread as current and running, and starts it with the triggering
        /// condition.
        /// </summary>
        private void CreateAndRunCurrState(State state, Condition condition)
        {
            // skip if nothingtodo, state is the same and previous still not finished
            if (ExitIfNothingToDo &&
                currentStateThread != null
                && currentStateThread.CancellationPending
                && currentStateThread.State == state)
            {
                // do nothing
            }
            else
            {
                OnStateStarting();

                lock (syncObj)
                {
                    currentStateThread = new StateThread(state);
                    runningStates.Add(currentStateThread, currentStateThread);
                }

                currentStateThread.DoWork += new DoWorkEventHandler(this.DoWorkCurrState);
                currentStateThread.Init(condition);
                currentStateThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompletedCurrState);

                // Subscribers receive a clone, not the running state; a state that is not
                // Cloneable makes the Clone call throw. Any exception here, whether from the
                // clone, an OnNewState handler or Run, is reported, marks the machine invalid
                // and ends the run with -1.
                State notifyState = null;
                try
                {
                    if (OnNewState != null)
                    {
                        notifyState = (state as Cloneable).Clone() as State;
                        if (notifyState != null)
                        {
                            OnNewState(this, new NewStateEventArgs(notifyState, condition));
                        }
                    }

                    if (currentStateThread != null)
                    {
                        if (state.GetTimeout() > 0)
                            SetTimeoutTimer(state.GetTimeout());
                        currentStateThread.Run(condition);
                    }
                    else
                    {
                        throw new ApplicationException("currentStateThread is null");
                    }
                }
                catch (Exception ex)
                {
                    Utils.TraceException(WhoSendException, ex);
                    InvokeOnError(new ErrorEventArgs(ex, 0, ErrorEventArgs.Severity.Error));
                    stateMaschineValid = false;
                    DoExit(-1);
                }
            }
        }
        /// <summary>
        /// Evaluates exactly one condition, the head of the queue, and does nothing once disposing
        /// or before Start. The current state decides through TestCondition unless the Id forces an
        /// exit: Accept fetches and starts the next state, PutBack moves the condition to the tail,
        /// and Ignore drops it. Without a current state thread, the dequeued condition is dropped
        /// unevaluated.
        /// </summary>
        private void ProcessRaisedCondition()
        {
            StopEmergencyExecutionTimer();
            lock (processRaisedConditionSyncObj)
            {
                if (!disposing)
                {
                    if (started)
                    {
                        // Holds WaitStateFinishing callers while the condition is evaluated; the
                        // event is set again when a state completes or DoExit runs.
                        if (IsLastStateFinished() == true)
                        {
                            // reset event causes stm to wait for this state to finish, before a next one will be rised
                            SetStateFinishWaiter(false);
                        }
                        Condition eventToProcess = null;
                        State newState = null;

                        lock (syncObj)
                        {
                            if (raisedConditions.Count > 0)
                            {
                                eventToProcess = raisedConditions.Dequeue();
                            }
                        }

                        State.EtestConditionResult testResult = State.EtestConditionResult.Ignore;
                        if (currentStateThread != null && eventToProcess != null)
                        {
                            // Ids 10 to 19 and Id 2 are exits decided here without asking the
                            // state. For example, a DefaultExitCondition with Id 12 and ExitId 3
                            // skips TestCondition and leads below to DoExit(3).
                            if (eventToProcess.Id >= 10 && eventToProcess.Id <= 19) // Internal Error
                            {
                                testResult = State.EtestConditionResult.Exit;
                            }
                            else if (eventToProcess.Id == 2) // OnTimeout
                            {
                                testResult = State.EtestConditionResult.Exit;
                            }
                            else
                            {
                                try
                                {
                                    testResult = currentStateThread.TestCondition(eventToProcess);

                                    if (testResult == State.EtestConditionResult.Accept)
                                    {
                                        newState = currentStateThread.GetNextState(eventToProcess);
                                    }
                                    else if (testResult == State.EtestConditionResult.PutBack)
                                    {
                                        lock (syncObj)
                                        {
                                            raisedConditions.Enqueue(eventToProcess);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                    // A throwing state ends the run with -1. started is then
                                    // false, so any later DoExit in this call only sets the code
                                    // and the events again.
                                    stateMaschineValid = false;

                                    DoExit(-1);
                                }
                            }
                        }

                        // Accept without a next state, or any result other than Ignore, PutBack or
                        // Exit, marks the machine invalid.
                        if (newState == null &&
                            testResult != State.EtestConditionResult.Ignore
                            && testResult != State.EtestConditionResult.PutBack
                            && testResult != State.EtestConditionResult.Exit
                            )
                        {
                            stateMaschineValid = false;
                        }

                        // Exit results are handled further down. For every other result, an
                        // invalid machine with no next state ends with -1, even when the flag came
                        // from an earlier state error and this condition was merely ignored.
                        if (testResult != State.EtestConditionResult.Exit)
                        {
                            if (newState == null && stateMaschineValid == false)
                            {
                                DoExit(-1);
                            }
                        }

                        if (eventToProcess != null && currentStateThread != null)
                        {
                            if (newState != null)
                            {
                                lock (syncObj)
                                {
                                    StopTimeoutTimer();
                                }

                                try
                                {
                                    // if onbreak transition: break all
                                    if (newState.Id == 1)
                                    {
                                        // Only after BreakAsyncEvaluated: the new state is told to
                                        // break before it runs, and every queued condition is
                                        // discarded, so nothing raised before the break is
                                        // evaluated afterwards.
                                        if (evaluatedBreak)
                                        {
                                            newState.BreakAsync();

                                            // clear queue
                                            lock (syncObj)
                                            {
                                                raisedConditions.Clear();
                                            }
                                        }
                                    }

                                    CreateAndRunCurrState(
                                        newState,
                                        eventToProcess
                                        );
                                }
                                catch (Exception)
                                {
                                    stateMaschineValid = false;
                                }
                            }
                            else if (eventToProcess.Id == 5) // OnDbErrorCondition
                            {
                                // A condition with Id 5 that produced no next state always ends
                                // the run with -1.
                                stateMaschineValid = false;
                                DoExit(-1);
                            }
                            else if (testResult == State.EtestConditionResult.Exit)
                            {
                                // Only a DefaultExitCondition carries an exit code; an Exit result
                                // for any other condition type ends nothing, and the current state
                                // stays.
                                DefaultExitCondition condition = eventToProcess as DefaultExitCondition;
                                if (condition != null)
                                {
                                    DoExit(condition.ExitId);
                                }
                            }
                        }
                    }
                }
            }
        }

        private delegate void AsyncCallerStateFinished(StateThread thread);

        /// <summary>
        /// Runs on a pool thread after a state worker has completed.
        /// </summary>
        private void OnExitThreadAsyncHandler(StateThread worker)
        {
            OnExitThreadTimerHandler(worker);
        }

        /// <summary>
        /// Removes the finished thread from the running set, then either evaluates the next queued
        /// condition or, with an empty queue, releases waiters. Because the completion handler
        /// queued the exit condition first, a transition normally replaces currentStateThread
        /// before the final check, which clears it only if it is still the finished thread.
        /// </summary>
        private void OnExitThreadTimerHandler(object sender)
        {
            State oldState = null;

            StateThread thread = sender as StateThread;
            if (thread != null)
            {
                oldState = thread.State;

                lock (syncObj)
                {
                    runningStates.Remove(thread);
                }
            }

            bool loop = false;
            lock (syncObj)
            {
                loop = (raisedConditions.Count > 0);
            }

            if (loop == true)
            {
                try
                {
                    ProcessRaisedCondition();
                }
                catch (Exception ex)
                {
                    Utils.TraceException(WhoSendException, ex);

                    InvokeOnError(new ErrorEventArgs(ex, 0, ErrorEventArgs.Severity.Error));
                    DoExit(-1);
                }
            }
            else
            {
                if (currentStateThread != null &&
                    currentStateThread.State != null &&
                    oldState != null
                    )
                {
                    // don't wait for a next condition
                    if (currentStateThread.State == oldState)
                    {
                        if (IsLastStateFinished() == false)
                        {
                            // reset event causes stm not to wait for finish last state
                            SetStateFinishWaiter(true);
                        }
                    }
                }

                // no raised condition; and no more running state -> no more nothing to do
                bool currThreadStopped = false;

                lock (syncObj)
                {
                    currThreadStopped = (thread == currentStateThread);
                }

                // Nothing-to-do is signalled only for the current thread, with an empty queue and
                // the finish event set.
                if (currThreadStopped &&
                            raisedConditions.Count == 0 &&
                            IsLastStateFinished())
                {
                    stateNothingToDoWaiter.Set();
                }

                // Exit code -2 marks a run that ended because nothing was left to do.
                if (currThreadStopped && started && exitIfNothingToDo)
                {
                    DoExit(stateMaschineValid ? -2 : -1);
                }
            }

            // Cleared last so the checks above still see the finished thread; afterwards,
            // TimeoutHandler, BreakAsync and ProcessRaisedCondition treat the machine as having no
            // current state.
            lock (syncObj)
            {
                if (currentStateThread == sender)
                {
                    currentStateThread = null;
                }
            }
        }

        private void IncreaseStateExecutedCounter()
        {
            lock (syncObj)
            {
                finishedStates++;
            }
        }

        /// <summary>
        /// Fixed at construction. It also decides whether AddCondition evaluates immediately.
        /// </summary>
        public bool ExitIfNothingToDo
        {
            get
            {
                return exitIfNothingToDo;
            }
            private set
            {
                exitIfNothingToDo = value;
            }
        }

        /// <summary>
        /// Counts every completed state thread, including failed, cancelled and replaced ones.
        /// </summary>
        public int CounterFinishedStates
        {
            get
            {
                return finishedStates;
            }
        }

        /// <summary>
        /// Starts true and is only ever cleared: by state errors, failing evaluations, unexpected
        /// results, an Id 5 condition, or conditions still queued at exit.
        /// </summary>
        public bool Valid
        {
            get
            {
                return stateMaschineValid;
            }
        }

        /// <summary>
        /// Overwritten by DoExit, so a value set here lasts only until the run ends.
        /// </summary>
        public int ExitCode
        {
            get
            {
                return exitCode;
            }
            set
            {
                exitCode = value;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Acts only while started. It sets disposing so further evaluations do nothing, then stops
        /// and disposes the timeout timer; it does not call DoExit, so OnFinished is not raised and
        /// WaitFinish callers are not released here.
        /// </summary>
        public void Dispose()
        {
            if (started == true)
            {
                if (userStopState != null)
                {
                    AddConditionOnTopAsync(SysExitOnBreakCondition);
                    WaitStateFinishing(10000);
                }

                disposing = true;

                // Under syncObj so SetTimeoutTimer and StopTimeoutTimer, which check for null
                // under the same lock, never touch the disposed timer.
                lock (syncObj)
                {
                    StopTimeoutTimer();

                    if (timeoutTimer != null)
                    {
                        timeoutTimer.Dispose();
                        timeoutTimer = null;
                    }
                }
            }
        }

        #endregion

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void TraceStates(State state, ref Dictionary<State, State> traversed)
        {
        }

        public void TraceStates()
        {
        }

        #region IErrorEvent Members

        public event CommonTools.CommonHandlers.OnErrorHandler OnError;

        private void InvokeOnError(CommonTools.ErrorEventArgs arg)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            CommonTools.CommonHandlers.OnErrorHandler handler = OnError;
            if (handler != null) handler(this, arg);
        }

        /// <summary>
        /// Returns the same text for every id.
        /// </summary>
        public string ErrorCodeToString(int errorId)
        {
            return "xxx";
        }

        #endregion

        /// <summary>
        /// BackgroundWorker.CancelAsync only sets CancellationPending, so each worker stops when
        /// its own code checks the flag; it throws InvalidOperationException for a worker that does
        /// not support cancellation.
        /// </summary>
        public void Abort()
        {
            lock (syncRemoveThreadObj)
            {
                foreach (KeyValuePair<int, BackgroundWorker> item in threads)
                {
                    item.Value.CancelAsync();
                }
            }
        }

        /// <summary>
        /// Waits up to STATE_FINISH_WAITING_TIMEOUT ms for the current state and proceeds anyway
        /// when that expires, then resets the finish event and evaluates one condition. An
        /// exception propagates, so BackgroundWorker delivers it in
        /// RunWorkerCompletedEventArgs.Error.
        /// </summary>
        private void DoWorkBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            WaitStateFinishing(STATE_FINISH_WAITING_TIMEOUT);

            SetStateFinishWaiter(false);

            try
            {
                ProcessRaisedCondition();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Marks the machine invalid when the worker failed and removes the entry keyed by the
        /// sender's hash code. It releases WaitStateFinishing callers when the sender is a
        /// StateThread with a state, and signals nothing-to-do once no worker and no condition is
        /// left.
        /// </summary>
        private void RunWorkerCompletedBackgroundWorker(object sender, RunWorkerCompletedEventArgs e)
        {
            StateThread thread = sender as StateThread;
            if (e.Error != null)
            {
                // probably errors at ProcessRaisedCondition due to unexpected state change - e.g. aborts;
                stateMaschineValid = false;
            }

            lock (syncRemoveThreadObj)
            {
                threads.Remove(thread.GetHashCode());
            }

            if (thread != null && thread.State != null)
            {
                // reset event causes stm not to wait for next state
                SetStateFinishWaiter(true);
            }

            lock (syncObj)
            {
                // multi async condition processing
                if (raisedConditions.Count > 0)
                {
                    AsyncProcessRaisedCondition();
                }
            }

            if (threads.Count == 0 && raisedConditions.Count == 0)
            {
                stateNothingToDoWaiter.Set();
            }
        }

        private void AsyncProcessRaisedCondition()
        {
        }
    }
}
