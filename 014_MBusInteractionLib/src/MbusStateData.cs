/*
 * Mutable data shared by the states of one exchange: target address, the FCB, ACD and DFC bits,
 * the last slave command and reply, the last user data and a re-init counter. States read and
 * write it directly, and each state entry appends its id to a debug sequence.
 */
using MbusLib;
using System.Collections.Generic;

namespace MBusInteractionLib
{
    /// <summary>
    /// 
    /// </summary>
    public class  MbusStateData
    {
        /// <summary>
        /// Re-init stays allowed while the counter is at most 3. Values 0 to 3 pass, and after the
        /// fourth IncReInitCounter call IsReInitAllowed turns false.
        /// </summary>
        public const int REINIT_MAX = 3;

        private const int BROADCAST_ADDRESS = 254;

        private byte address = 0;
        private bool fcb = false;
        private bool acd = false;
        private bool dfc = false;
        private int lastSlaveCommand = 0;
        private MbusRWItemBase lastSlaveResponse = null;
        private MbusTelegramUserData lastUserData = null;
        private int reInitCounter = 0;

        private List<int> testSeq = new List<int>();    // for debugging purpose only

        #region +++ Constructor +++

        /// <summary>
        /// 
        /// </summary>
        public MbusStateData()
        {        
        }
        #endregion +++ Constructor +++

        #region +++ Methods +++

        public void SetBroadcastAddress()
        {
            // MbusState calls this on every state entry, so Address holds a slave address only
            // between a reply and the next entry.
            this.Address = BROADCAST_ADDRESS;
        }

        public void InverseFcb()
        {
            // Toggles rather than sets, so two runs without a ResetFcb in between restore the old
            // value.
            this.fcb = !this.fcb;
        }

        public void ResetFcb()
        {
            this.fcb = false;
        }

        public void IncReInitCounter()
        {
            this.reInitCounter++;
        }

        public void ResetReInitCounter()
        {
            reInitCounter = 0;
        }

        public bool IsReInitAllowed
        {
            get
            {
                return (this.reInitCounter <= MbusStateData.REINIT_MAX);
            }
        }

        public void AddStateId(int id)
        {
            // Grows by one on each state entry and is never trimmed here.
            this.testSeq.Add(id);
        }

        public List<int> GetExecutedSeq()
        {
            // Returns the live list, not a copy, so a caller's changes affect later reads.
            return testSeq;
        }
        #endregion +++ Methods +++

        #region +++ Properties +++

        public byte Address
        {
            get { return this.address; }
            set { this.address = value; }
        }
        public bool FCB
        {
            get { return this.fcb; }
            set { this.fcb = value; }
        }
        public bool Acd
        {
            get { return this.acd; }
            set { this.acd = value; }
        }
        public bool Dfc
        {
            get { return this.dfc; }
            set { this.dfc = value; }
        }
        public int LastSlaveCommand
        {
            get { return this.lastSlaveCommand; }
            set { this.lastSlaveCommand = value; }
        }
        public MbusRWItemBase LastSlaveResponse
        {
            get { return this.lastSlaveResponse; }
            set { this.lastSlaveResponse = value; }
        }
        public MbusTelegramUserData UserData
        {
            get { return this.lastUserData; }
            set { lastUserData = value; }
        }

        /// <summary>
        /// Read-only. Change it through IncReInitCounter and ResetReInitCounter.
        /// </summary>
        public int ReInitCounter
        {
            get { return this.reInitCounter; }
        }
        #endregion +++ Properties +++
    }
}
