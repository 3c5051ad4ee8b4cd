/*
 * Defines the transition conditions of the state machine, each told apart by the integer id it
 * hands to IdentObject. The constants split ids into ranges: single ids for start, exit on break,
 * break, timeout and goto, the block 10..19 for exit conditions built from an exit index 0..9, and
 * 100 onward for user conditions. State keys its transition tables by this id, so two conditions
 * with the same id cannot both be added to one state. The static instances supply shared
 * ready-made conditions, such as BreakState's default break exit.
 */
using System;
using System.Resources;
using System.Threading;
using MultiLang;


namespace StateMaschine
{
    // Die Transition Bedingungen	
    public class Condition : IdentObject
    {
        public const int START_CONDITION = 1;
        public const int EXIT_ON_BREAK_CONDITION = 2;
        public const int BREAK_CONDITION = 4;
        public const int TIMEOUT_CONDITION = 5;
        /// <summary>
        /// Exit conditions take the id EXIT_CONDITION_START plus an exit index, so index 0 gives 10
        /// and index 9 gives EXIT_CONDITION_END, 19.
        /// </summary>
        public const int EXIT_CONDITION_START = 10;
        public const int EXIT_CONDITION_END = 19;
        public const int GOTO_CONDITION = 20;
        public const int USER_CONDITION_BEGIN = 100;

        /// <summary>
        /// These are created once when Condition is first used and then shared. Since
        /// TimeoutCondition is internal, DefTimeout is the only way code outside this assembly gets
        /// one.
        /// </summary>
        public static Condition DefTimeout = new TimeoutCondition();
        public static Condition DefExitOnBreak = new ExitOnBreakCondition();
        public static Condition DefExitOk = new DefaultExitCondition(0);
        public static Condition DefExitNotOk = new DefaultExitCondition(1);
        public static Condition DefGotoNextStep = new GotoNextStepCondition();

        /// <summary>
        /// Exit codes, die StateMachine.ExitCode annimmt
        /// </summary>
        public enum DefExitCode
        {
            /// <summary>
            /// The values are exit indices, not condition ids: ExitOk is 0, and ExitOnBreak is 9,
            /// whose condition id is 19.
            /// </summary>
            ExitOk = DefaultExitCondition.EXIT_OK,
            ExitOnBreak = DefaultExitCondition.EXIT_ON_BREAK
        }
    
        public Condition(int id)
            : base(id)
        {
        }
        /// <summary>
        /// Passes no id, so the id is left to IdentObject's parameterless constructor.
        /// </summary>
        protected Condition()
        {
        }

        public override string ToString()
        {
            // Each subclass puts its own label in front of this text, so ExitOnBreakCondition
            // yields "Exit on Break / Exit Condition ... /" around the IdentObject text.
            return string.Format("Condition {0}", base.ToString());
        }
    }// Class Condition

    public class StartCondition : Condition
    {
        public StartCondition()
            : base(START_CONDITION)
        {
        }

        public override string ToString()
        {
            return string.Format("Start {0}", base.ToString());
        }
    }// Class StartCondition


    /// <summary>
    /// State.TestCondition answers Ignore for this condition's id 5.
    /// </summary>
    internal class TimeoutCondition : Condition
    {
        public TimeoutCondition()
            : base(TIMEOUT_CONDITION)
        {
        }

        public override string ToString()
        {
            return string.Format("Timeout {0}", base.ToString());
        }
    }// Class TimeoutCondition

    /// <summary> Break - Zustand </summary>
    /// 
    /// <remarks>
    /// Wird er lange genug abgefragt, (in der abgeleiteten Klasse implementiert) 
    /// und liefert <c>false</c>, so wird der aktuelle Zustand verlassen.
    /// <para>
    /// Der Zyklus beginnt beim aktuellen Zustand erneut.
    /// </para>
    /// </remarks>
    public class BreakCondition : Condition
    {
        /// <summary>
        /// State.TestCondition answers PutBack for id 4 instead of accepting it.
        /// </summary>
        public BreakCondition()
            : base(BREAK_CONDITION)
        {
        }

        public override string ToString()
        {
            return string.Format("Break {0}", base.ToString());
        }
    }

    //  exitId von 0..9 
    public class DefaultExitCondition : Condition
    {
        /// <summary>
        /// Negative codes are rejected by the constructor's range check.
        /// </summary>
        public const int EXIT_ON_ERROR = -1;
        public const int EXIT_NOTHING_TODO = -2;
        public const int EXIT_OK = 0;
        public const int EXIT_NOT_OK = 1;

        public const int EXIT_USER1 = 2;
        public const int EXIT_USER2 = 3;
        public const int EXIT_USER3 = 4;
        public const int EXIT_USER4 = 5;
        public const int EXIT_USER5 = 6;
        public const int EXIT_USER6 = 7;
        public const int EXIT_USER7 = 8;

        public const int EXIT_ON_BREAK = 9;

        protected int exitId = 0;

        protected DefaultExitCondition()
        {
        }

        public DefaultExitCondition(int exitId)
            : base(EXIT_CONDITION_START + exitId)
        {
            this.exitId = exitId;

            // The id is passed to the base before this check runs, but an exitId outside 0..9,
            // such as 10, still throws, so no object is returned.
            int lim = EXIT_ON_BREAK;
            if (exitId < 0 || exitId > lim)
                throw new ArgumentOutOfRangeException("exitId", string.Format("must be in range {0}..{1}", 0, lim));
        }

        public int ExitId
        {
            get { return exitId; }
        }

        public override string ToString()
        {
            return string.Format("Exit {0}", base.ToString());
        }
    } // class DefaultExitCondition


    public class ExitOnBreakCondition : DefaultExitCondition
    {
        /// <summary>
        /// Exit index 9 gives condition id 19; DefExitOnBreak is this instance and is BreakState's
        /// default break exit.
        /// </summary>
        public ExitOnBreakCondition()
            : base(EXIT_ON_BREAK)
        {
        }

        public override string ToString()
        {
            return string.Format("Exit on Break / {0} /", base.ToString());
        }
    }

    /// <summary> Condition goes to next state </summary>
    public class GotoNextStepCondition : Condition
    {
        /// <summary>
        /// Id 20 has no case in State.TestCondition, so the base state accepts it by default.
        /// </summary>
        public GotoNextStepCondition()
            : base(GOTO_CONDITION)
        {
        }

        public override string ToString()
        {
            return string.Format("Goto Next, {0}", base.ToString());
        }
    }// Class GotoNextStepCondition
}
