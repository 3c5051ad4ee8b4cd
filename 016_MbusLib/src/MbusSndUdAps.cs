/*
 * Long frame whose user data is a single parameter byte that packs a reset subcode and a four-bit
 * abn value. Its C field is 0x53, or 0x73 with the frame-count bit, and its CI field is 0x50.
 */
namespace MbusLib
{
    public class MbusSndUdAps : MbusLongFrame
    {
        /// <summary>
        /// Members take the values 0 to 15 in declaration order, so each fits the four-bit field.
        /// </summary>
        public enum ResetSubcode : byte
        {
            All,
            UserData,
            SimpleBilling,
            EnhancedBilling,
            MultiTariffBilling,
            InstaneousValues,
            LoadManagementValuesForManagement,
            Reserved1,
            InstallationAndStartUp,
            Testing,
            Calibration,
            Manufacturing,
            Development,
            Selftest,
            Reserved2,
            Reserved3
        }

        public const int SND_UD_APS = 0x53;
        byte optionalParameter = 0;

        public MbusSndUdAps(byte address, ResetSubcode subCode, byte abn, bool frameCountBitValid)
        {

            // The subcode goes in the high nibble and abn in the low nibble, each masked to four
            // bits. Example: Testing (9) with abn 3 gives 0x93.
            optionalParameter = (byte)((((byte)subCode) & 0xF) << 4 | (abn & 0xF));

            MbusTelegram telegram = new MbusTelegram(1); // IEC_INTERFACE_BASED_ON_61770_211_1

            MbusTelegramUserData50RW mbusTelegramUserData50RW = new MbusTelegramUserData50RW(optionalParameter);

            telegram.UserData = mbusTelegramUserData50RW;

            this.Telegram = telegram;

            this.Init(address, 0x50, frameCountBitValid);

        }

        void Init(byte address, byte type, bool frameCountBitValid)
        {
            this.AField = address;
            byte CField = SND_UD_APS;// 0x53
            if (frameCountBitValid)
                CField |= 0x20;
            this.CField = CField;
            this.CiField = type;
        }
    }
}
