namespace StateMaschine
{
    /// <summary>
    /// Synchronisations-Zustand
    /// </summary>
    public class SynchronizationState : State
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationState"/> class.
        /// </summary>
        public SynchronizationState()
            : base(SYNCHRONIZATION_STATE)
        {
        }

        public override string ToString()
        {
            return string.Format("Sync {0}", base.ToString());
        }
    }
}
