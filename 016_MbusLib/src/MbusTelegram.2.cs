/*
 * Plain structs for decoded telegram fields: the C, A and CI header bytes, and a block with ident,
 * manufacturer, version, device type, access number, status and signature.
 */
using System;

namespace MbusLib
{
    internal struct MbusTelegramHeaderStruct
    {
        public byte CField;
        public byte AField;
        public byte CiField;
    }

    internal struct MbusTelegramUserData72HeaderStruct
    {
        public Int32 Ident;
        public Int16 ManufactureId;
        public byte Version;
        public byte DeviceType;
        public byte AccessNumber;
        public byte Status;
        public Int16 Signature;
    }
}
