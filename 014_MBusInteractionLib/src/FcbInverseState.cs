/*
 * A state that only flips the shared FCB flag when it runs. All four super states route an
 * accepted slave reply here, so the next request goes out with the opposite bit.
 */
using Communications.Common;
using StateMaschine;

namespace MBusInteractionLib
{
	/// <summary>
	/// 
	/// </summary>
	public class  FcbInverseState : MbusState
	{
        #region +++ Constructor +++

        /// <summary>
		/// 
		/// </summary>
        public FcbInverseState(ProtocolAsyncBase protocol, MbusStateData stateData)
            : base(120, protocol, stateData)
		{
		}
        #endregion +++ Constructor +++

        #region +++ Methods +++
        
        public override void OnDoState(Condition condition)
        {
            // With no state data this step does nothing, and the exit condition set by the owning
            // super state still decides what follows.
            if (stateData != null)
            {
                stateData.InverseFcb();
            }
        }

        public override string ToString()
        {
            return "FCB Inverse " + base.ToString();
        }
		#endregion +++ Methods +++
	}
}
