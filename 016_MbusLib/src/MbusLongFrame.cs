/*
 * A long frame whose ItemId is MBUS_LONG_FRAME and whose text form is taken from its Telegram's
 * user data when that exists.
 */
namespace MbusLib {
    public class MbusLongFrame : MbusControlFrame {
        public MbusLongFrame()
            : base() {

        }

        public override int ItemId {
            get { return MbusLongFrame.MBUS_LONG_FRAME; }
        }

        public MbusTelegramUserData UserData {
            get {
                MbusTelegramUserData data = null;
                // Telegram may be unset, so UserData returns null rather than throwing.
                if (this.Telegram != null) {
                    data = this.Telegram.UserData;
                }
                return data;
            }
        }

        public override string ToString() {
            // This literal is returned only when there is no user data to format.
            string str = "this.Long Frame";
            MbusTelegramUserData data = this.UserData;
            if (data != null) {
                str = data.ToString();
            }
            return str;
        }
    }
}
