using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;


namespace StateMaschine
{
    /// <summary>Basis - Zustand
    /// enthaelt die Zustands-Logik
    /// </summary>
    public class State : IdentObject
    {
        public const int STATE_TIMEOUT = 3000;  // 3 seconds
        public const int BREAK_ALLOWED_STATE = 1;
        public const int SYNCHRONIZATION_STATE = 3;
        public const int USER_STATE_BEGIN = 100;

        private Dictionary<int, State> transitions = null;   // key = TransitionsId
        private Dictionary<int, Condition> conditionsMap = null;     // key = TransitionsId => object
        private Condition exitCondition = null;

        private volatile bool active = false;
        private volatile bool running = false;
        private volatile bool canceled = false;
        private volatile bool finishedOk = false;
        // use reset evet to getter check and setter set
        private readonly ManualResetEvent cancellationPending = new ManualResetEvent(false);

        /// <summary>
        /// Initializes a new instance of the <see cref="T:State"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public State(int id)
            : base(id)
        {
            DeepLevel = 1;
        }

        /// <summary>
        /// Schachtelungstiefe des Zustands
        /// </summary>
        public int DeepLevel { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="State"/> class.
        /// </summary>
        protected State()
        {
        }

        /// <summary>
        /// Adds the exit transition.
        /// </summary>
        /// <param name="state">The state.</param>
        public void AddExitTransition(State state)
        {
            if (ExitCondition != null)
                AddTransition(ExitCondition, state);
        }

        /// <summary>
        /// Adds the transition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <param name="state">The state.</param>
        public void AddTransition(Condition condition, State state)
        {
            if (condition == null)
                throw new ArgumentNullException("condition");

            if (state == null)
                throw new ArgumentNullException("state");

            if (transitions == null)
                transitions = new Dictionary<int, State>();

            if (conditionsMap == null)
                conditionsMap = new Dictionary<int, Condition>();

            transitions.Add(condition.Id, state);               // <= condition.Id, state
            conditionsMap.Add(condition.Id, condition);     // <= condition.Id, condition

        }

        /// <summary>
        /// Gets the possible states.
        /// </summary>
        /// <returns></returns>
        public State[] GetPossibleStates()
        {
            Dictionary<int, State>.ValueCollection values = null;
            State[] states = null;
            if (transitions != null)
            {
                values = transitions.Values;
                states = new State[values.Count];
                values.CopyTo(states, 0);
            }
            return states;
        }

        /// <summary>
        /// Gets the possible conditions.
        /// </summary>
        /// <returns></returns>
        public Condition[] GetPossibleConditions()
        {
            Dictionary<int, State>.KeyCollection keys = null;
            Condition[] conditions = null;
            if (transitions != null)
            {
                keys = transitions.Keys;
                conditions = new Condition[keys.Count];
                int i = 0;
                foreach (int key in keys)
                {
                    conditions[i] = conditionsMap[key];
                    i++;
                }
            }
            return conditions;
        }

        /// <summary>
        /// Gets the related state.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns></returns>
        public State GetNextState(Condition condition)
        {
            State ret = null;

            if (condition == null)
                throw new ArgumentNullException("condition");

            if (condition.Id == Condition.START_CONDITION)
                ret = this;
            else if ((transitions != null) && (transitions.ContainsKey(condition.Id)))
                ret = transitions[condition.Id];

            return ret;
        }

        /// <summary>
        /// Gets the related state.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public State GetRelatedState(int id)
        {
            State state = null;
            if ((transitions != null) && transitions.ContainsKey(id))
                state = transitions[id];
            return state;
        }

        /// <summary>Prueft die uebergebene Bedingung</summary>
        public enum EtestConditionResult
        {
            /// <summary>Ignoriert uebergebene Bedingung. Erwuenschte Bedingung wird abgefragt</summary>
            Ignore = 0,
            /// <summary>Nimmt uebergebene Bedingung zurueck. Setzt erwuenschte Bedingung fort.
            /// <para>Die erwuenschte wird wieder als Abzuarbeitende gesetzt.
            /// Kann sich, abhaengig was man beabsichtigte, als Schleife auswirken.
            /// </para>
            /// <para>Bsp: Man wollte einen Zustand verlassen, wird aber benachrichtigt, dass etwas passiert ist.
            /// Z.B. kommt auf einem Laufband etwas ans Ende.
            /// Damit der Zyklus nicht adhoc abzubrechen braucht, bekommt man bei State.PutBack eine
            /// Lowlevel Notification, die man beliebig oft Abfragen kann, um abzubrechen, wann man will.
            /// </para>
            /// </summary>
            PutBack = 1,
            /// <summary>Akzeptiert uebergebene Bedingung</summary>
            Accept = 2,
            /// <summary>Stoppt den Ablauf der Steuerung. Nur mit Reset zu starten</summary>
            StopExecution = 3,
            /// <summary>Verlaesst Anwendung</summary>
            Exit = 4,
            /// <summary>Keines der obigen: die Steuerung wertet es als ungueltig und endet mit -1</summary>
            False2 = 5
        }

        /// <summary>Prueft Bedingung, ob aktzeptiert werden kann</summary>
        /// <returns>Kann Bedinnung akzeptieren?</returns>
        public virtual State.EtestConditionResult TestCondition(Condition condition)
        {
            if (condition == null)
                throw new ArgumentNullException("condition");

            State.EtestConditionResult ret = EtestConditionResult.Accept;  // Default: Akzeptieren
            switch (condition.Id)
            {
                case Condition.START_CONDITION:
                    ret = EtestConditionResult.Accept;
                    break;

                case Condition.BREAK_CONDITION:
                    ret = EtestConditionResult.PutBack;
                    break;

                case Condition.TIMEOUT_CONDITION:
                    ret = EtestConditionResult.Ignore;
                    break;

                case Condition.EXIT_ON_BREAK_CONDITION:
                    ret = EtestConditionResult.StopExecution;
                    break;
            }
            return ret;
        }

        public virtual void Init()
        {
        }

        /// <summary>
        /// Denk dran eine transition, die nicht Schleifen soll,
        /// muss Exclusiv an die Hochstufung des Level geknüpft sein
        /// </summary>
        /// <param name="condion">The condion.</param>
        public virtual void OnEnterState(Condition condion)
        {
        }

        /// <summary>
        /// Called while the state is executed.
        /// </summary>
        /// <param name="condition">The condition.</param>
        public virtual void OnDoState(Condition condition)
        {
        }

        /// <summary>Wird beim Beenden des Zustands aufgerufen.
        /// </summary>
        public virtual void OnExitState(Condition condion)
        {
            cancellationPending.Reset();
        }

        /// <summary>
        /// Clears the break state.
        /// Called by Excution Thread in ExecuteStateMachine
        /// </summary>
        public virtual void ClearCancellationState()
        {
            cancellationPending.Reset();
        }

        /// <summary>
        /// Called on Timeout of State
        /// </summary>
        public virtual void OnTimeOut()
        {
            cancellationPending.Set();
        }

        // called from other thread as cycle thread
        /// <summary>
        /// Beendet Zustand (im weitesten Sinne)
        /// </summary>
        public virtual void BreakAsync()
        {
            cancellationPending.Set();
        }

        /// <summary>
        /// Gets the state timeout
        /// </summary>
        /// <returns></returns>
        public virtual int GetTimeout()
        {
            int timeout = STATE_TIMEOUT;
            if (Debugger.IsAttached)
                timeout *= 60;
            return timeout;
        }

        /// <summary>
        /// Gets the additional information.
        /// </summary>
        /// <returns></returns>
        public virtual string GetAditionalInfo()
        {
            string ret = "";
            if (ExitCondition != null)
                ret = string.Format("Exit = <{0}>", ExitCondition.ToString());
            return ret;
        }



    	/// <summary>
    	/// Ist Zustand aktiv 
    	/// (Setzt den Zustand in die 
    	/// Abarbeitungsschleife hinein)
    	/// </summary>
    	public bool Active {
    		get { return active; }
    		internal set { active = value; }
    	}
        /// <summary>
        /// Is laufen
        /// (muss auch aktiv sein) 
        /// </summary>
        public bool Running {
            get { return running; }
            internal set { running = value; }
        }
        
        /// <summary>
        /// Is Abgebrochen
        /// </summary>
        public bool Canceled {
            get { return canceled; }
            internal set { canceled = value; }
        }
        /// <summary>
        /// Finished Ok
        /// </summary>
        public bool FinishedOk {
            get { return finishedOk; }
            internal set { finishedOk = value; } 
        }

        public bool CancellationPending 
        {
            get { return cancellationPending.WaitOne(0, false); }
        }


        /// <summary>
        /// Exit Bedingung
        /// </summary>
        public virtual Condition ExitCondition
        {
            get { return exitCondition; }
            set { exitCondition = value; }
        }

        /// <summary>
        /// Gets the count transitions.
        /// </summary>
        public int CountTransitions
        {
            get
            {
                int ret = 0;
                if (transitions != null)
                    ret = transitions.Count;
                return ret;
            }
        }

        public override string ToString()
        {
            return string.Format("State {0}", base.ToString());
        }
    }// Class State
}
