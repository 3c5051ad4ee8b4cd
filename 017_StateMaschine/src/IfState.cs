namespace StateMaschine
{
    /// <summary>
    /// Zustand mit integrierter 
    /// Fallunterscheidung
    /// </summary>
    public abstract class IfState : State, IIfState
    {
        public abstract bool IfExpression();

        private Condition ifThenCondition = null;
        private Condition ifElseCondition = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:IfState"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public IfState(int id)
            : base(id)
        {
        }

        /// <summary>
        /// Wertet Fallunterscheidung aus und
        /// setzt die entsprechende ExitCondition
        /// fuer die Weiterverfolgung der richtigen Transition
        /// </summary>
        /// <param name="condion">The condion.</param>
        public override void OnExitState(Condition condion)
        {
            if (IfExpression())
                ExitCondition = ifThenCondition;
            else
                ExitCondition = ifElseCondition;
        }

        /// <summary>
        /// Gets the additional information.
        /// </summary>
        /// <returns></returns>
        public override string GetAditionalInfo()
        {
            string ret = "";
            if (ifThenCondition != null)
            {
                ret += string.Format("if(exp)    Then = <{0}>", ifThenCondition.ToString());
                if (ifElseCondition != null)
                    ret += "\n";
            }
            if (ifElseCondition != null)
                ret += string.Format("\tif(exp)... Else = <{0}>", ifElseCondition.ToString());

            return ret;
        }

        /// <summary>
        /// If-Then-Bedingung
        /// </summary>
        public Condition IfThenCondition
        {
            get { return ifThenCondition; }
            set { ifThenCondition = value; }
        }

        /// <summary>
        /// Else-Bedingung
        /// </summary>
        public Condition IfElseCondition
        {
            get { return ifElseCondition; }
            set { ifElseCondition = value; }
        }
    }// Class IfState
}
