/*
 * Holds one decoded slave reply for the state layer: the address, the ACD and DFC flags and, for
 * long frames, the user data. MbusProtocolAsync.Receive builds one for each recognised frame and
 * hands it out through dataOut.
 */
using MbusLib;
namespace MBusInteractionLib
{
    public class MbusDataSlaveMaster
    {
        private byte address;
        private bool acd;
        private bool dfc;
        /// <summary>
        /// Stays null when the three-argument constructor is used, as Receive does for short-frame
        /// replies.
        /// </summary>
        private MbusTelegramUserData userData = null;

        public MbusDataSlaveMaster(byte address, bool acd, bool dfc, MbusTelegramUserData userData)
        {
            Init(address, acd, dfc, userData);
        }

        public MbusDataSlaveMaster(byte address, bool acd, bool dfc)
        {
            Init(address, acd, dfc, null);
        }

        protected void Init(byte address, bool acd, bool dfc, MbusTelegramUserData userData)
        {
            this.address = address;
            this.acd = acd;
            this.dfc = dfc;
            this.userData = userData;
        }

        public byte Address
        {
            get { return address; }
        }

        public bool Acd
        {
            get { return acd; }
        }

        public bool Dfc
        {
            get { return dfc; }
        }

        public MbusTelegramUserData UserData
        {
            get { return userData; }
        }
    }
}
