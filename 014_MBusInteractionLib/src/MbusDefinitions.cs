using MbusLib;
using StateMaschine;

namespace MBusInteractionLib
{
    /// <summary>
    /// Command codes that MbusProtocolAsync.Send and Receive switch on
    /// </summary>
    public enum MbusCommand
    {
        AcknoledgeCanceled = MbusItemBase.MBUS_CNF_ACK,
        ResetLink = MbusItemBase.MBUS_SND_NKE,
        SendUserDataToSlave = MbusItemBase.MBUS_SND_UD_APR,
        RequestClass1 = MbusItemBase.MBUS_REQ_UD1,
        RequestClass2 = MbusItemBase.MBUS_REQ_UD2,
        NullSensorAcknoledge = MbusItemBase.MBUS_CNF_E5
    }

    /// <summary>
    /// Exit ids (0..9) of the sub state machines.
    /// DefAllStatesTryed is tested against condition ids, so it avoids the ids 1, 2, 4 and 5 of StateMaschine.Condition
    /// </summary>
    public enum StateEvents
    {
        DefSuccess = DefaultExitCondition.EXIT_OK,
        DefFalse = DefaultExitCondition.EXIT_NOT_OK,
        DefTimeout = DefaultExitCondition.EXIT_USER1,
        DefAllStatesTryed = DefaultExitCondition.EXIT_USER5
    }

    /// <summary>
    /// Exit codes of the sub state machines, as MbusSuperState evaluates them
    /// </summary>
    public static class MbusExitCode
    {
        public const int ExitCodeDataOk = (int)StateEvents.DefSuccess;
        public const int ExitCodeTimeout = (int)StateEvents.DefTimeout;
        public const int ExitCodeBreak = DefaultExitCondition.EXIT_ON_BREAK;
    }

    public enum MbusStateId
    {
        CheckReinitCounter = MbusState.REINIT_COUNTER_STATE,
        ResetReinitCounter = MbusState.RESET_REINIT_COUNTER_STATE,
        DfcBitCheck = MbusState.DFC_BIT_CHECK_STATE,
        AcdBitCheck = MbusState.ACD_BIT_CHECK_STATE,
        ResetFcbBit = MbusState.RESET_FCB_BIT_STATE,
        Delay = MbusState.DELAY_STATE
    }

    public enum MbusFrameTypes
    {
        ShortFrame = MbusItemBase.MBUS_SHORT_FRAME,
        ControlFrame = MbusItemBase.MBUS_CONTROL_FRAME,
        LongFrame = MbusItemBase.MBUS_LONG_FRAME
    }

    public static class MbusIfc
    {
        /// <summary>
        /// Reason passed with the data received event of a communication
        /// </summary>
        public enum MbusDataRecieveReason
        {
            DataReady = 1
        }
    }
}
