/*
 * Runs the lifecycle of one State on a BackgroundWorker. Init attaches the DoWork and completion
 * handlers and must come before Run, which passes a Condition to the worker as its argument. The
 * worker calls Init, OnEnterState and OnDoState while no cancellation is pending, then calls
 * OnExitState. The completion handler records the outcome on the State: Canceled on an error or a
 * cancellation, FinishedOk otherwise, and it clears Active and Running. The other members forward
 * condition tests, next-state lookup and the exit condition to the wrapped State.
 */
#region using;
using System;
using System.Diagnostics.Contracts;
using System.ComponentModel;
using System.Collections.Generic;
#endregion using;

namespace StateMaschine
{
    /// <summary>
    /// Cancellation support is switched on so that BreakAsync and OnTimeOut can stop the worker
    /// through CancelAsync.
    /// </summary>
    internal class StateThread : BackgroundWorker
    {
        #region private volatile fields;
        private readonly State state = null;
        private readonly object syncObj = new object();
        private DateTime startTime = System.DateTime.Now;
        private Int32 tickCount = System.Environment.TickCount;
        /// <summary>
        /// Set to true in DoWork and back to false on completion, and read from outside through
        /// Active.
        /// </summary>
        private volatile bool active = false;
        private System.Exception lastException = null;
        #endregion private  volatile fields;

        #region constructors;
        public StateThread(State state)
        {
            Contract.Assume(null != state);
            this.state = state;
            this.WorkerSupportsCancellation = true;
            tickCount = System.Environment.TickCount;

            // If a stop was already requested on the State, the worker is marked cancelled before
            // it starts, so DoWork skips Init, OnEnterState and OnDoState.
            if (state.CancellationPending)
            {
                this.BreakAsync();
            }
        }
        #endregion constructors;

        #region public methods;
        /// <summary>
        /// Each call attaches another pair of handlers, so call it once per instance before Run.
        /// </summary>
        public void Init(Condition condition)
        {
            this.DoWork += new DoWorkEventHandler(DoWorkCurrState);
            this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompletedCurrState);
        }

        public void Run(Condition condition)
        {
            // The condition becomes e.Argument in DoWorkCurrState and is passed to every lifecycle
            // hook.
            this.RunWorkerAsync(condition);
        }
        #endregion public methods;

        #region events;
        #region eventhandler;
        private void DoWorkCurrState(object sender, DoWorkEventArgs e)
        {
            StateThread thread = sender as StateThread;
            // Ignores events raised by any worker other than this one.
            if (thread == this)
            {
                if (null != state)
                {
                    active = true;
                    state.Active = true;
                    state.Running = true;

                    // A stop requested on the State at start runs BreakAsync and sets the exit
                    // condition to the machine's break condition.
                    if (state.CancellationPending)
                    {
                        BreakAsync();
                        state.ExitCondition = StateMachine.SysExitOnBreakCondition;
                    }

                    startTime = System.DateTime.Now;
                    try
                    {
                        //Init, onEnter, onDo, onExit
                        if (!CancellationPending) { state.Init(); }
                        if (!CancellationPending) { state.OnEnterState(e.Argument as Condition); }

                        if (!CancellationPending) { state.OnDoState(e.Argument as Condition); }

                        // Runs even when the work was cancelled, so the exit hook executes unless
                        // an earlier hook threw.
                        state.OnExitState(e.Argument as Condition);
                    }
                    catch (System.Exception)
                    {
                        // A failing hook sets the exit condition to DefExitNotOk, then the
                        // exception is rethrown and BackgroundWorker reports it as e.Error on
                        // completion.
                        state.ExitCondition = Condition.DefExitNotOk;
                        throw;
                    }
                    finally
                    {
                        // The State becomes the worker result, and the cancelled flag matches any
                        // pending request.
                        e.Result = state;
                        e.Cancel = this.CancellationPending;
                    }
                }
            }
        }

        private void RunWorkerCompletedCurrState(object sender, RunWorkerCompletedEventArgs e)
        {
            StateThread thread = sender as StateThread;
            if (thread == this)
            {
                active = false;

                // The checks run in order: an error wins over cancellation, and only a run with
                // neither sets FinishedOk.
                if (null != e && null != e.Error)
                {
                    lastException = e.Error;
                    if (null != state)
                    {
                        state.Canceled = true;
                    }
                }
                else if (e.Cancelled)
                {
                    if (null != state)
                    {
                        state.Canceled = true;
                    }
                }
                else
                {
                    if (null != state)
                    {
                        state.FinishedOk = true;
                    }
                }

                // Active and Running are cleared in every outcome.
                if (null != state)
                {
                    state.Active = false;
                    state.Running = false;
                }
            }
        }
        #endregion eventhandler;
        #endregion events;
        #region properties;

        #region public methods;
        /// <summary>
        /// Throws on a null condition and returns Ignore when no State is wrapped.
        /// </summary>
        public State.EtestConditionResult TestCondition(Condition condition)
        {
            if (ReferenceEquals(condition, null))
            {
                throw new System.ArgumentNullException("condition");
            }

            State.EtestConditionResult result = StateMaschine.State.EtestConditionResult.Ignore;
            if (null != state)
            {
                result = this.State.TestCondition(condition);
            }

            return result;
        }

        public State GetNextState(Condition condition)
        {
            State nextState = null;
            if (null != state)
            {
                nextState = state.GetNextState(condition);
            }
            return nextState;
        }
        /// <summary>
        /// Does the same steps as BreakAsync: it marks the State canceled, calls its OnTimeOut,
        /// then requests cancellation of the worker.
        /// </summary>
        public void OnTimeOut()
        {
            if (null != state)
            {
                state.Canceled = true;
                state.OnTimeOut();
                CancelAsync();
            }
        }
        public void BreakAsync()
        {
            if (null != state)
            {
                state.Canceled = true;
                state.OnTimeOut();
                CancelAsync();
            }
        }
        #endregion public methods;
        /// <summary>
        /// Reads null and ignores writes when no State is wrapped.
        /// </summary>
        public Condition ExitCondition
        {
            get
            {
                Condition result = null;
                if (null != state)
                {
                    result = state.ExitCondition;
                }
                return result;
            }
            set
            {
                if (null != state)
                {
                    state.ExitCondition = value;
                }
            }
        }
        public Int32 StateId
        {
            get
            {
                // Returns 0 when no State is wrapped.
                return (null != state) ? state.Id : 0;
            }
        }

        #region properties get/set;
        public State State
        {
            get { return state; }
        }

        public Boolean Active
        {
            get { return active; }
        }

        public System.Exception LastException
        {
            get { return lastException; }
        }
        #endregion properties get/set;
        #endregion properties;
    }
    /// <summary>
    /// Keeps a private list of BackgroundWorker objects.
    /// </summary>
    public class ThreadsCollection
    {
        private List<BackgroundWorker> threadsList = new List<BackgroundWorker>();
        public ThreadsCollection()
        {
        }
        public void Add()
        {
        }
    }
}
