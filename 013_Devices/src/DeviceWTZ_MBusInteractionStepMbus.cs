using System;
using CommonTools;
using MBusInteractionLib;
using Communications.Common;
using StateMaschine;

namespace Devices
{
    internal class BreakException : Exception
    {
        public BreakException() 
            : base("Break")
        { }
    }

    public abstract class DeviceWtzMbInteractionMbus : DeviceWtzMbInteractionStep
    {
        #region Fields

        /// <summary>
        /// Set reinit counter to 0.
        /// </summary>
        private ResetReinitCounterState resetReinitCounter = null;
        #endregion

        #region Constructor
        public DeviceWtzMbInteractionMbus(MbusStateData stateData, ProtocolAsyncBase protocol) 
            : base(stateData, protocol)
        {
            resetReinitCounter = new ResetReinitCounterState(protocol, stateData);
        }
        #endregion

        #region Sends Frame Methode
        protected void InverceFcb()
        {
            State state = new MBusInteractionLib.FcbInverseState(protocol, stateData);
            state.OnEnterState(null);
            state.OnDoState(null);
            state.OnExitState(null);
        }

        private void DoResetReinitCounter()
        {
            RunState(resetReinitCounter);
        }

        /// <summary>
        /// NKE3 Send Short Frame: 10 40 FE 3E 16
        /// </summary>
        private Condition SendSndNke()
        {
            Condition retCond = null;
            var state = new SendSndNkeState(protocol, stateData);
            state.OnEnterState(null);
            state.OnDoState(null);
            state.OnExitState(null);

            // DefData != null
            retCond = state.ExitCondition;
            return retCond;
        }

        /// <summary>
        /// NKE3 Send Short Frame: 10 40 FE 3E 16
        /// </summary>
        protected Condition SndNke()
        {
            Condition retCond = null;

            // Send 1. frame to device.
            retCond = SendSndNke();
            // DefData != null
            if (retCond == MbusCondition.DefDataOk)
            {
                InverceFcb();
            }
            else  // DefData == null 
            {
                // Send 2. frame to device.
                retCond = SendSndNke();
                // DefData != null
                if (retCond == MbusCondition.DefDataOk)
                {
                    InverceFcb();
                }
                else // DefData == null 
                {
                    // Send 3. frame to device.
                    retCond = SendSndNke();
                    // DefData != null
                    if (retCond == MbusCondition.DefDataOk)
                    {
                        InverceFcb();
                    }
                }
            }
            return retCond;
        }

        /// <summary>
        /// SND_UD02-4 Send Frame: Reset Application Layer: 68 03 03 68 53 FE 50 00 00 71 0B 16.
        /// C = 53h, A = FEh, CI = 50h, CS = 00 00.
        /// </summary>
        /// <returns></returns>
        private Condition SendSndUdApr()
        {
            Condition retCond = null;
            var state = new SendSndUdState(protocol, stateData, 80);
            state.OnEnterState(null);
            state.OnDoState(null);
            state.OnExitState(null);

            // DefData != null
            retCond = state.ExitCondition;
            return retCond;
        }

        /// <summary>
        /// SND_UD02-4 Send Frame:
        /// C = 53h, A = FEh, CI = 50h, CS = 00 00.
        /// </summary>
        /// <returns></returns>
        protected Condition SndUdApr()
        {
            Condition retCond = null;

            // Send 1. frame to device.
            retCond = SendSndUdApr();
            // DefData != null
            if (retCond == MbusCondition.DefDataOk)
            {
                InverceFcb();
            }
            else  // DefData == null 
            {
                // Send 2. frame to device.
                retCond = SendSndUdApr();
                // DefData != null
                if (retCond == MbusCondition.DefDataOk)
                {
                    InverceFcb();
                }
                else // DefData == null 
                {
                    // Send 3. frame to device.
                    retCond = SendSndUdApr();
                    // DefData != null
                    if (retCond == MbusCondition.DefDataOk)
                    {
                        InverceFcb();
                    }
                }
            }
            return retCond;
        }

        /// <summary>
        /// SND_UD02-4 Send Frame: Select Subunit: 68 05 05 68 53 FE 51 01 80 00 90 91 16
        /// C = 53h, A = FEh, CI = 51h, SubUnit = 01, CS_HBYTE = 80 (2384 Byte), CS_LBYTE = 00 (8 Byte).
        /// </summary>
        /// <returns></returns>
        private Condition SendSndUdAps()
        {
            Condition retCond = null;
            var state = new SendSndUdState(protocol, stateData, 592);
            state.OnEnterState(null);
            state.OnDoState(null);
            state.OnExitState(null);

            // DefData != null
            retCond = state.ExitCondition;
            return retCond;
        }

        /// <summary>
        /// SND_UD02-4 Send Frame:
        /// C = 53h, A = FEh, CI = 51h, SubUnit = 01, CS_HBYTE = 80 (2384 Byte), CS_LBYTE = 00 (8 Byte).
        /// </summary>
        /// <returns></returns>
        protected Condition SndUdAps()
        {
            Condition retCond = null;

            // Send 1. frame to device.
            retCond = SendSndUdAps();
            // DefData != null
            if (retCond == MbusCondition.DefDataOk)
            {
                InverceFcb();
            }
            else  // DefData == null 
            {
                // Send 2. frame to device.
                retCond = SendSndUdAps();
                // DefData != null
                if (retCond == MbusCondition.DefDataOk)
                {
                    InverceFcb();
                }
                else // DefData == null 
                {
                    // Send 3. frame to device.
                    retCond = SendSndUdAps();
                    // DefData != null
                    if (retCond == MbusCondition.DefDataOk)
                    {
                        InverceFcb();
                    }
                }
            }
            return retCond;
        }

        /// <summary>
        /// REQ_UD1-5 Send frame: 10 7B FE 79 16 (Short Frame).
        /// C = 7Bh, A = FEh.
        /// </summary>
        /// <returns></returns>
        private Condition SendReqUd1()
        {
            Condition retCond = null;
            var state = new SendReqUd1State(protocol, stateData);
            state.OnEnterState(null);
            state.OnDoState(null);
            state.OnExitState(null);

            // DefData != null
            retCond = state.ExitCondition;
            return retCond;
        }

        /// <summary>
        /// REQ_UD1-5 Send frame: 10 7B FE 79 16 (Short Frame).
        /// C = 7Bh, A = FEh.
        /// </summary>
        /// <returns></returns>
        protected Condition ReqUd1()
        {
            Condition retCond = null;

            // Send 1. frame to device.
            retCond = SendReqUd1();
            // DefData != null
            if (retCond == MbusCondition.DefDataOk)
            {
                InverceFcb();
            }
            else  // DefData == null 
            {
                // Send 2. frame to device.
                retCond = SendReqUd1();
                // DefData != null
                if (retCond == MbusCondition.DefDataOk)
                {
                    InverceFcb();
                }
                else // DefData == null 
                {
                    // Send 3. frame to device.
                    retCond = SendReqUd1();
                    // DefData != null
                    if (retCond == MbusCondition.DefDataOk)
                    {
                        InverceFcb();
                    }
                }
            }
            return retCond;
        }

        /// <summary>
        /// REQ_UD2 Send frame: Read Data: 7B 01 FD 78 00 00 C7 (Short Frame) C = 7Bh, A = 01h, CS = FD 78.
        /// REQ_UD2 Send frame: C = 5Bh, A = 01h, CS = FE79.
        /// </summary>
        /// <returns></returns>
        private Condition SendReqUd2()
        {
            Condition retCond = null;

            // Send Frame.
            var state = new SendReqUd2State(protocol, stateData);
            RunState(state);

            // DefData != null
            retCond = state.ExitCondition;
            return retCond;
        }

        /// <summary>
        /// REQ_UD2 Send Frame: C = 5Bh, A = 01h, CS = FD 79.
        /// </summary>
        /// <returns></returns>
        protected Condition ReqUd2()
        {
            Condition retCond = null;

            // Send 1. frame to device.
            retCond = SendReqUd2();
            // DefData != null
            if (retCond == MbusCondition.DefDataOk)
            {
                InverceFcb();
                DoResetReinitCounter();
            }
            else  // DefData == null 
            {
                // Send 2. frame to device.
                retCond = SendReqUd2();
                // DefData != null
                if (retCond == MbusCondition.DefDataOk)
                {
                    InverceFcb();
                    DoResetReinitCounter();
                }
                else // DefData == null 
                {
                    // Send 3. frame to device.
                    retCond = SendReqUd2();
                    // DefData != null
                    if (retCond == MbusCondition.DefDataOk)
                    {
                        InverceFcb();
                        DoResetReinitCounter();
                    }
                }
            }
            return retCond;
        }
        #endregion

    }
}
