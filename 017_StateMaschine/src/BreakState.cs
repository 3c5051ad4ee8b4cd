namespace StateMaschine
{
    /// <summary>
    /// Zustand, der nach langem
    /// Warten eine Unterbrechung bringt.
    /// </summary>
    public class BreakState : State
    {
        private Condition breakCondition = Condition.DefExitOnBreak;
        private Condition normalCondition = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="BreakState"/> class.
        /// </summary>
        public BreakState()
            : base(State.BREAK_ALLOWED_STATE)
        {
        }

        /// <summary>
        /// Called when [exit state]
        /// </summary>
        /// <param name="condion">The condion.</param>
        public override void OnExitState(Condition condion)
        {
            if (CancellationPending)
                base.ExitCondition = breakCondition;
            else
                base.ExitCondition = normalCondition;
            ClearCancellationState();
        }

        /// <summary>
        /// Gets or sets the break condition.
        /// </summary>
        public Condition BreakCondition
        {
            get { return breakCondition; }
            set { breakCondition = value; }
        }

        /// <summary>
        /// Gets or sets the normal condition.
        /// </summary>
        public Condition NormalCondition
        {
            get { return normalCondition; }
            set { normalCondition = value; }
        }

        public override Condition ExitCondition
        {
            get { return base.ExitCondition; }
            set
            {
                base.ExitCondition = value;
                NormalCondition = value;
            }
        }

        public override string GetAditionalInfo()
        {
            string ret = "";
            if (breakCondition != null)
                ret += string.Format("if (break) {0}", breakCondition.ToString());
            if (normalCondition != null)
                ret += string.Format(" else {0}", normalCondition.ToString());
            return ret;
        }

        public override string ToString()
        {
            string ret = string.Format("Break {0}", base.ToString());
            return ret;
        }
    }
}
