using System;

namespace CommonTools.Threading
{
    /// <summary>
    /// Conditions, that are evaluated when a ProcessStep is checking the end of it's executution.
    /// </summary>
    public class Condition : IdentObject
    {
        /// <summary>
        /// encapusulates the condition type
        /// </summary>
        public enum EConditionType
        {
            /// <summary>
            /// start the thread external. It returns immediately
            /// </summary>
            START_CONDITION = 1,

            /// <summary>
            /// if the process is asked for immediate exit, return this immediately, regardless other conditions
            /// </summary>
            EXIT_ON_BREAK_CONDITION = 2,

            /// <summary>
            /// stop the process immediately
            /// </summary>
            BREAK_CONDITION = 4,

            /// <summary>
            /// the step timed out
            /// </summary>
            TIMEOUT_CONDITION = 5,

            /// <summary>
            /// start of step specific exit conditions
            /// </summary>
            EXIT_CONDITION_START = 10,

            /// <summary>
            /// end of step specific exit conditions
            /// </summary>
            EXIT_CONDITION_END = 19,

            /// <summary>
            /// go to the step, referenced with the goto condition
            /// </summary>
            GOTO_CONDITION = 20,

            /// <summary>
            /// start of user specific conditions, e.g. start deliver, end deliver, break condition ...
            /// </summary>
            USER_CONDITION_BEGIN = 100,
        }

        /// <summary>
        /// default timeout condition, used for every step, that doesn't specify its own timeout
        /// </summary>
        public static Condition DefTimeout = new TimeoutCondition();

        /// <summary>
        /// default condition for ExitOnBreak, the user can override this!
        /// </summary>
        public static Condition DefExitOnBreak = new ExitOnBreakCondition();

        /// <summary>
        /// default condition for positive exit, means, that all conditions were satisfied
        /// </summary>
        public static Condition DefExitOk = new DefaultExitCondition(DefaultExitCondition.EExitCode.EXIT_OK);

        /// <summary>
        /// default condition for negative exit, means, that some conditions were negative / not satisfied
        /// </summary>
        public static Condition DefExitNotOk = new DefaultExitCondition(DefaultExitCondition.EExitCode.EXIT_NOT_OK);

        /// <summary>
        /// default condition for goto next step, means, that we simply want to go to the next step
        /// </summary>
        public static Condition DefGotoNextStep = new GotoNextStepCondition();

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="id"></param>
        public Condition(Enum id)
            : base(id)
        {
        }

        protected Condition()
        {
        }

        /// <summary>
        /// string representation of the object
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Condition " + base.ToString();
        }
    }
    /// <summary>
    /// start condition of every step. At least one start condition has to be triggered to let the step run
    /// </summary>
    public class StartCondition : Condition
    {
        /// <summary>
        /// CTor
        /// </summary>
        public StartCondition()
            : base(Condition.EConditionType.START_CONDITION)
        {

        }

        /// <summary>
        /// string repesentation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Start " + base.ToString();
        }
    }
    /// <summary>
    /// default timeout condition. It's mainly used if no other timeout internval is specified
    /// </summary>
    class TimeoutCondition : Condition
    {
        /// <summary>
        /// CTor
        /// </summary>
        public TimeoutCondition()
            : base(Condition.EConditionType.TIMEOUT_CONDITION)
        {

        }
        /// <summary>
        /// string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Timeout " + base.ToString();
        }
    }
    /// <summary>
    /// default break condition. Used if immediate exit is specified in the step
    /// </summary>
    public class BreakCondition : Condition
    {
        /// <summary>
        /// CTor
        /// </summary>
        public BreakCondition()
            : base(Condition.EConditionType.BREAK_CONDITION)
        {

        }

        /// <summary>
        /// string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Break " + base.ToString();
        }
    }
    /// <summary>
    /// exit condition, that is evaluated when ExitOnBreak is activated, and the a special exit is wanted
    /// </summary>
    public class ExitOnBreakCondition : DefaultExitCondition
    {
        /// <summary>
        /// CTor
        /// </summary>
        public ExitOnBreakCondition()
            : base(DefaultExitCondition.EExitCode.EXIT_ON_BREAK)
        {

        }

        /// <summary>
        /// string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Exit on Break / " + base.ToString() + " /";
        }

    }
    /// <summary>
    /// default goto condition. If this is used, the we want to go to the next step.
    /// </summary>
    public class GotoNextStepCondition : Condition
    {
        /// <summary>
        /// CTor
        /// </summary>
        public GotoNextStepCondition()
            : base(Condition.EConditionType.GOTO_CONDITION)
        {

        }

        /// <summary>
        /// string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Goto Next, " + base.ToString();
        }
    }
    /// <summary>
    /// default exit conditions, that are mostly used for timeouve evaluation. This conditions are additional one´s, that
    /// the user can use to distinguish different status codes. e.g. timout with valid data, timeout with invalid data ...
    /// or something similar.
    /// </summary>
    public class DefaultExitCondition : Condition
    {
        /// <summary>
        /// encapsulates extra exit conditions that can be used by the user. eg. different exits when timeout is sent.
        /// </summary>
        public enum EExitCode
        {
            /// <summary>
            /// exit with not yet defined state
            /// </summary>
            EXIT_NOT_DEFINED = -3,

            /// <summary>
            /// sometimes there is really nothing to do. T.e. EXIT_ON_BUFFER_OVERFLOW
            /// </summary>
            EXIT_NOTHING_TODO = -2,

            /// <summary>
            /// error exit
            /// </summary>
            EXIT_ON_ERROR = -1,

            /// <summary>
            /// exit o.k.
            /// </summary>
            EXIT_OK = 0,

            /// <summary>
            /// success, the same as EXIT_OK
            /// </summary>
            Success = EXIT_OK,

            /// <summary>
            /// exit, not okay
            /// </summary>
            EXIT_NOT_OK = 1,

            /// <summary>
            /// user exit 1
            /// </summary>
            EXIT_USER1 = 2,

            /// <summary>
            /// user exit 2
            /// </summary>
            EXIT_USER2 = 3,

            /// <summary>
            /// user exit 3
            /// </summary>
            EXIT_USER3 = 4,

            /// <summary>
            /// user exit 4
            /// </summary>
            EXIT_USER4 = 5,

            /// <summary>
            /// user exit 5
            /// </summary>
            EXIT_USER5 = 6,

            /// <summary>
            /// user exit 6
            /// </summary>
            EXIT_USER6 = 7,

            /// <summary>
            /// user exit 7
            /// </summary>
            EXIT_USER7 = 8,

            /// <summary>
            /// exit on break
            /// </summary>
            EXIT_ON_BREAK = 9,

            /// <summary>
            /// exit, aborted
            /// </summary>
            EXIT_ABORTED = 9
        }

        /// <summary>
        /// exit id
        /// </summary>
        protected EExitCode exitId = EExitCode.EXIT_OK;

        /// <summary>
        /// default CTor
        /// </summary>
        protected DefaultExitCondition()
        { // only for derived classes

        }
        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="exitId">the exit id</param>
        public DefaultExitCondition(EExitCode exitId)
            : base(EConditionType.EXIT_CONDITION_START + (int)exitId)
        {

            this.exitId = exitId;
            if (exitId < 0 || (int)exitId > (EConditionType.EXIT_CONDITION_END - EConditionType.EXIT_CONDITION_START))
            {
                throw new ArgumentOutOfRangeException("exitId", string.Format("must be in range {0}..{1}", (int)0, (int)(EConditionType.EXIT_CONDITION_END - EConditionType.EXIT_CONDITION_START)));
            }
        }

        /// <summary>
        /// read access to exit id
        /// </summary>
        public EExitCode ExitId
        {
            get
            {
                return exitId;
            }
        }

        /// <summary>
        /// string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Exit " + base.ToString();
        }
    }
}
