namespace MbusLib
{
    public class MbusRspUdLong : MbusSlaveAnswerLong
    {
        // Le champ status indique que l’appareil ne fait pas de travail actuellement
        // Il faut renvoyer exactement ce code la sous peine d incohérence !!!
        // A cause du ALARM Status

        byte ALARM_STATE = 0xA1;

        public MbusRspUdLong(byte address, bool dataFlowControl)
            : 
        base(address, 8, false, dataFlowControl) 
        {
            MbusTelegram telegram = new MbusTelegram(1); // IEC_INTERFACE_BASED_ON_61770_211_1

            MbusTelegramUserData71RW mbusTelegramUserData71RW = new MbusTelegramUserData71RW(1, ALARM_STATE);

            telegram.UserData = mbusTelegramUserData71RW;

            telegram.AField = this.AField;
            telegram.CField = this.CField;


            this.Telegram = telegram;
        }


        public MbusRspUdLong(byte address)
            : 
        base(address, 8, false, false) 
        {
            MbusTelegram telegram = new MbusTelegram(1); // IEC_INTERFACE_BASED_ON_61770_211_1
            MbusTelegramUserData71RW mbusTelegramUserData71RW = new MbusTelegramUserData71RW(1, ALARM_STATE);
            telegram.UserData = mbusTelegramUserData71RW;
            telegram.AField = this.AField;
            telegram.CField = this.CField;
            this.Telegram = telegram;
        }

        public override int ItemId
        {
            get
            {
                return 8;
            }
        }

        public override string ToString()
        {
            return "RSP UD long " + base.ToString();
        }
    }
}
