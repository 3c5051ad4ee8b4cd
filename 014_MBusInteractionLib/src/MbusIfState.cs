using Communications.Common;
using StateMaschine;


namespace MBusInteractionLib
{
    /// <summary>
    /// Base class for all mbus INTERACTION if states
    /// </summary>
    public abstract class MbusIfState : MbusState, IIfState
    {
        /// <summary>
        /// virtual bool function to be implemented
        /// Implemented for some If-Then-Else logic
        /// </summary>
        /// <returns>true if If condition exists</returns>
        public abstract bool IfExpression();
        
        /// <summary>
        /// IfThenCondition - one of the StateLink predefined conditions
        /// To be implemented in derived class
        /// Different to base exit condition
        /// </summary>
        private Condition ifThenCondition = null;
        /// <summary>
        /// IfElseCondition - one of the StateLink predefined conditions
        /// To be implemented in derived class
        /// Different to base exit condition
        /// </summary>
        private Condition ifElseCondition = null;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="id">unique id to find the State</param>
        /// <param name="protocol">reference to the using protocol instance</param>
        public MbusIfState(int id, ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(id, protocol, stateData)
        {
        }

        /// <summary>
        /// The OnExitState indicates whether the mbus state has been finished with success or not
        /// </summary>
        /// <param name="condion"></param>
        public override void OnExitState(Condition condion)
        {
            if (IfExpression())
            {
                // we reach the THEN path if the condition is true
                ExitCondition = ifThenCondition;
            }
            else
            {
                // we reach the ELSE path if the condition is not true
                ExitCondition = ifElseCondition;
            }
        }

        /// <summary>
        /// IfThenCondition - one of the StateLink predefined conditions
        /// To be implemented in derived class
        /// Different to base exit condition
        /// </summary>
        public Condition IfThenCondition
        {
            set { ifThenCondition = value; }
            get { return ifThenCondition; }
        }
        /// <summary>
        /// IfElseCondition - one of the StateLink predefined conditions
        /// To be implemented in derived class
        /// Different to base exit condition
        /// </summary>
        public Condition IfElseCondition
        {
            set { ifElseCondition = value; }
            get { return ifElseCondition; }
        }
    }

}
