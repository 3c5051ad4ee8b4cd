/*
 * Telegram body whose content is a prepared string that Write passes on unchanged. The length
 * field counts bytes as half the string's characters and is set both in the constructor and again
 * in Write. Valid tests only that Length reaches 12.
 */
using CommonTools;
using System;
using System.Collections;
using System.Runtime;

namespace MbusLib
{
    class MbusTelegramUserData72WriteStream : MbusTelegramUserData
    {
        private readonly string dataStream;

        #region Konstruktor

        public MbusTelegramUserData72WriteStream(string dataStream)
            : base(1)
        {
            this.dataStream = dataStream;

            if (dataStream != null)
            {
                // Two characters per byte: "68AB" gives 2; with a null string, length keeps
                // whatever the base constructor set.
                length = (byte)(dataStream.Length / 2);
            }
        }

        #endregion

        #region Interface

        public override System.Boolean Valid
        {
            get { return (Length >= 12); }
        }

        public override int ItemId
        {
            get
            {
                return MBUS_USER_DATA72W;
            }
        }

        #endregion

        #region IMbusReader Members

        public override void Parse(MbusStreamReader streamReader)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IMbusWriter Members

        public override void Write(MbusStreamWriter streamWriter)
        {
            SetState(STATE_WAS_WRITE, false);
            streamWriter.Write(dataStream);
            // Recomputed after writing, so Length matches the string just written, and is 0 for
            // null.
            length = (byte)(dataStream == null ? 0 : dataStream.Length / 2);
            SetState(STATE_WAS_WRITE, true);
        }
        #endregion

        #region IListSource Members

        public override IList GetList()
        {
            throw new NotImplementedException();
        }

        public override bool ContainsListCollection
        {
            get { throw new NotImplementedException(); }
        }

        #endregion

        /// <summary>
        /// Id gives control value 0x72, while ItemId gives MBUS_USER_DATA72W, so the two identify
        /// the object in different number ranges.
        /// </summary>
        public override Int32 Id { get { return MbusItemBase.MBUS_RSP_UD_VDR; } }

    }
}
