namespace CommonTools.Threading
{
    public interface IExecutionAsync
    {        
        /// <summary>
        /// Start async action
        /// </summary>
        void Start();

        /// <summary>
        /// Wait fnishing of async action
        /// </summary>
        void WaitFinishing(int timeout);

        void Close();

        /// <summary>
        /// Cancel current action
        /// </summary>
        void CancelAsync();

        /// <summary>
        /// Can execute current action
        /// </summary>
        bool CanExecute
        {
           get;
        }
    }
}
