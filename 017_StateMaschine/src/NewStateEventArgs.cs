/*
 * Carries the state being entered and the condition whose transition led there; both are fixed in
 * the constructor and not checked for null.
 */
using System;


namespace StateMaschine
{
    public class NewStateEventArgs : EventArgs
    {
        private readonly State newState;
        private readonly Condition fromCondition;

        public NewStateEventArgs(State newState, Condition fromCondition)
        {
            this.newState = newState;
            this.fromCondition = fromCondition;
        }

        public State NewState
        {
            get { return newState; }
        }

        public Condition FromCondition
        {
            get { return fromCondition; }
        }
    }
}
