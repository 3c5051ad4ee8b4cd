/*
 * Carries data as hexadecimal text: received bytes are returned as hex text, and hex text to send
 * is turned back into bytes and written. Only command 0 is used in both directions, and the
 * protocol reports Id 2.
 */
using System;
using CommonTools;

namespace Communications.Common
{
    public class HexTextToBinProtocol : ProtocolAsyncBase
    {
        public HexTextToBinProtocol()
            : base(null)
        {
        }

        public HexTextToBinProtocol(ICommunicationAsync communication)
            : base(communication)
        {
        }

        #region IProtocolAsync

        public override object Receive(out int commandOut, out Object dataOut)
        {
            dataOut = readBuffer;
            commandOut = 0;
            string cur_text = "";
            // With no read buffer the result is an empty string, while dataOut still receives the
            // null buffer.
            if (readBuffer != null)
            {
                cur_text = Convertor.BytesToHexString(readBuffer,readLength, true);
            }
            return cur_text;
        }

        public override void Send(int commandIn, object dataIn)
        {
            // Other command values are ignored without error; spaces are removed before the text
            // is parsed as hex.
            if (commandIn == 0)
            {
                var bytes = Convertor.HexStringToBytes(Convertor.RemoveSpaces(dataIn as string));
                if (communication != null)
                {
                    communication.Write(bytes, bytes.Length);
                }
                else
                {
                    throw new ArgumentNullException("communication stream");
                }
            }
        }

        public override int Id
        {
            get
            {
                return 2;
            }
        }

        #endregion
    }
}
