/*
 * Builds an M-Bus user-data telegram from a message the dongle has already decoded, not from a raw
 * byte stream. CanParse screens messages by control and CI byte. FromQlog5 then copies the
 * link-layer fields, adds a signal-strength value, skips any short header and parses the rest of
 * the payload with the base parser. One pass over the parsed description items sets status and
 * access number, and in one radio-converter case it swaps in the inner meter's identity. The
 * overridden properties return the fields that this pass sets.
 */
using System;
using System.Linq;
using ACT46Lib.Logging;
using CommonTools;
using MbusLib;
using MbusLib.Table09;
using MbusLib.TableBravovo;
using Bravovo.Protocol.Kerner;

namespace Bravovo.Device.Qlog5
{
    public class MBusUserData72Qlog5 : MbusTelegramUserData72ReadStream
    {
        private const byte ControlSndUd = 0x44;
        private const byte CiNoHeader = 0x78;
        private const byte CiShortHeader = 0x7A;
        private const int DeviceTypeRadioConverter = 0x37;
        private const int StatusVzId = 1119;
        private const int StatusComplexId = 65815;
        private const int AccessCounterId = 65800;
        private const int EnhancedIdentificationDrId = 121;

        /// <summary>
        /// These four fields are set only by FromQlog5. They stay 0 when no matching item is found,
        /// and the overriding properties below return them unchanged.
        /// </summary>
        private byte _version;
        private byte _deviceType;
        private byte _status;
        private byte _accessNumber;

        public MBusUserData72Qlog5(byte length_)
            : base(length_)
        {
        }

        private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(MBusUserData72Qlog5));

        /// <summary>
        /// Call this before FromQlog5, which throws NotSupportedException for any CI other than the
        /// two accepted here.
        /// </summary>
        public static bool CanParse(MBusMessage message_)
        {
            return message_.Control == ControlSndUd
                   && (message_.ControlInformation == CiNoHeader
                       || message_.ControlInformation == CiShortHeader);
        }

        public static MBusUserData72Qlog5 FromQlog5(MBusMessage message_)
        {
            var telegram = new MBusUserData72Qlog5((byte)message_.Payload.Length);
            telegram.ident = Convertor.Bcd8ToDWord((int)message_.Address, false);
            // An ident of int.MaxValue counts as unusable, so the telegram is returned invalid and
            // its payload is never parsed.
            if (telegram.ident == int.MaxValue)
            {
                telegram.SetValid(false);
                return telegram;
            }

            telegram.manufacturerId = Convertor.ToManufactureId((short)message_.ManufacturerId);

            telegram._version = message_.Version;
            telegram._deviceType = message_.DeviceType;

            // The signal-strength value is added before parsing, so it comes before every value
            // read from the payload.
            telegram.valuesList.Add(CreateWiFiQualityValue(message_.ReceivedSignalStrength));

            // Example: a 20-byte payload with CI 0x7A is read from offset 4 for 16 bytes, while
            // with CI 0x78 all 20 bytes are read.
            int headerLength;
            switch (message_.ControlInformation)
            {
                case CiNoHeader: headerLength = 0; break;
                case CiShortHeader: headerLength = 4; break;
                default: throw new System.NotSupportedException();
            }

            var streamReader = new MbusStreamReader(message_.Payload, headerLength, message_.Payload.Length - headerLength);
            telegram.RawData = streamReader.RawData;

            try
            {
                telegram.ParsePayload(streamReader, message_.Payload.Length - headerLength);

                // Items are checked in list order. The enhanced-identification branch replaces
                // _deviceType, which changes what the later device-type comparisons in this loop
                // see.
                foreach (var item in ((System.Collections.IEnumerable)telegram.GetList()).OfType<DescriptionItem>())
                {
                    if (item.Id == StatusVzId && item.Valid)
                    {
                        var value = item.Item as MbusValuesWalkByDataSet;
                        if (value != null)
                        {
                            // The top bit is masked off before mapping. For example, raw status
                            // 0x83 becomes 0x03 and maps to 0x01 + 0x02 = 0x03.
                            int s = value.Status & 0x7F;
                            s = GetMobMappingStatus(s);

                            telegram._status = (byte)s;
                            // Note: This is not the DW accessnumber
                            telegram._accessNumber = value.AccessNumber;
                        }
                    }
                    else if (item.Id == StatusComplexId && telegram._deviceType == 0x1a)
                    {
                        int status = 0;
                        // Only the bits above bit 15 are mapped. For example, 0x00090000 shifts to
                        // 0x09, which maps to 0x01 + 0x28 = 0x29.
                        status = GetMobMappingStatus(Convert.ToInt32(item.Value) >> 16);
                        telegram._status = (byte)status;
                    }
                    else if (item.Id == AccessCounterId && telegram._deviceType == 0x1a)
                    {
                        // The counter value is narrowed to a single byte to fit the AccessNumber
                        // property.
                        telegram._accessNumber = (byte)Convert.ToInt32(item.Value);
                    }
                    else if (item.Id == EnhancedIdentificationDrId && item.Valid)
                    {
                        // For CALLENOR radio converters the meter identification is taken from the enhanced identification
                        // and the dongle address is added as fabrication number
                        var value = item.Item as MbusValueEnhancedIdentificationDR;
                        // When the manufacturer and device type both match, the telegram takes its
                        // identity fields from the enhanced identification record. The original
                        // link-layer address is then kept as a fabrication-number value appended
                        // after the parsed values.
                        if (value != null && telegram.manufacturerId == "CALLENOR" && telegram._deviceType == DeviceTypeRadioConverter)
                        {
                            telegram.ident = value.Address;
                            telegram.manufacturerId = value.ManufacturerId;
                            telegram._version = value.Version;
                            telegram._deviceType = value.DeviceType;

                            MbusValue value_ = null;
                            value_ = new MbusValueFabricationNumberCALLENOR(4, Convertor.Bcd8ToDWord((int)message_.Address, false), 99999999);
                            telegram.valuesList.Add(value_);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A parse failure is only logged. The telegram is still marked valid below and
                // keeps whatever values were added before the failure.
                Logger.Debug("Payload couldn't be parsed: " + ex);
            }

            telegram.SetValid(true);

            return telegram;
        }

        /// <summary>
        /// Tests bit pos of b, counting from 0 at the least significant bit.
        /// </summary>
        private static bool IsBitSet(int b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }

        /// <summary>
        /// Each of the five low input bits that is set adds the matching msg entry, and higher bits
        /// are ignored. For example, 0x05 sets bits 0 and 2 and gives 0x01 + 0x04 = 0x05, while
        /// 0x18 sets bits 3 and 4 and gives 0x28 + 0x50 = 0x78.
        /// </summary>
        private static int GetMobMappingStatus(int value)
        {
            int retStatus = 0;
            int[] msg = { 0x01, 0x02, 0x04, 0x28, 0x50 };
            for (int i = 0; i < msg.Length; ++i)
            {
                bool hasMobFailBit = IsBitSet(value, i);
                if (hasMobFailBit)
                    retStatus += msg[i];
            }
            return retStatus;
        }

        private static MbusValuesWiFiQuality CreateWiFiQualityValue(sbyte value_)
        {
            // Wraps the signed signal-strength byte as an instant value with storage number 0.
            var ret = new MbusValuesWiFiQuality(1, (int)value_);
            ret.SetSubType(MbusValue.EValueSubType.Instant);
            // Necessary to make the value valid
            ret.UpdateMeasurePrefix();
            ret.StorageNumber = 0;
            return ret;
        }

        public override void Parse(MbusStreamReader streamReader_)
        {
            // Instances are built only by FromQlog5, so the base stream-parsing path is blocked.
            throw new System.NotSupportedException("Use MBusUserData72Qlog5.FromQlog5 instead.");
        }

        public override byte Version
        {
            get { return _version; }
        }

        public override byte DeviceType
        {
            get { return _deviceType; }
        }

        public override byte Status
        {
            get { return _status; }
        }

        public override byte AccessNumber
        {
            get { return _accessNumber; }
        }
    }
}
