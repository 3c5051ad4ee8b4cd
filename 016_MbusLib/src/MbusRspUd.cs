/*
 * Builds a long response frame. Its C field is 0x08 plus the optional access-demand bit 0x20 and
 * data-flow-control bit 0x10, and the command goes in the CI field. The two string constructors
 * wrap the given user data text in a telegram and use CI 0x72. The byte constructor sets only the
 * header fields and attaches no telegram.
 */
namespace MbusLib
{
    public class MbusRspUd : MbusLongFrame
    {
        public MbusRspUd(byte address, string userData72)
            :
            base()
        {
            MbusTelegram telegram = new MbusTelegram(1); // IEC_INTERFACE_BASED_ON_61770_211_1
            telegram.UserData = new MbusTelegramUserData72WriteStream(userData72);
            this.Telegram = telegram;
            this.Init(address, 0x72, false, false);
        }

        public MbusRspUd(byte address, string userData72, bool accessDemand, bool dataFlowControl)
            :
            base()
        {
            MbusTelegram telegram = new MbusTelegram(1); // IEC_INTERFACE_BASED_ON_61770_211_1
            telegram.UserData = new MbusTelegramUserData72WriteStream(userData72);
            this.Telegram = telegram;
            this.Init(address, 0x72, accessDemand, dataFlowControl);
        }

        public MbusRspUd(byte address, byte command, bool accessDemand, bool dataFlowControl)
            :
            base()
        {
            Init(address, command, accessDemand, dataFlowControl);
        }

        void Init(byte address, byte command, bool accessDemand, bool dataFlowControl)
        {
            this.AField = address;
            // Example: accessDemand true and dataFlowControl false give 0x28, and both flags give
            // 0x38.
            byte cValue = 0x08;
            cValue = MbusSlaveAnswerShort.ConvertCvalue(cValue, accessDemand, dataFlowControl);

            this.CField = cValue;
            this.CiField = command;
        }

        public override string ToString()
        {
            return "MBUS_RSP_UD";
        }
    }
}
