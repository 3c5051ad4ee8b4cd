using System;
using System.IO;

namespace Bravovo.Protocol.Kerner
{
    /*
     * Kerner message layout: the content of one SLIP frame (see Slip.SlipTranscoder), a type byte, then its body.
     * The parameter ids and their data are fixed by the parameter classes of the device (KernerParameter.Id,
     * ReadCore, WriteCore); this file fixes the rest.
     *
     *   Type  Body                                           Direction       Class
     *   0x01  Id                                             host -> device  SingleByteParameterRequest (get a parameter)
     *   0x02  Id Data...                                     host -> device  KernerParameter (set a parameter)
     *                                                        device -> host  KernerParameter (the parameter's value)
     *   0x02  FF NetworkId Status                            device -> host  StatusMessage (answer to a command;
     *                                                                        Status 0x00 = OK, any other = failed)
     *   0x03  Rssi C M1 M2 A1 A2 A3 A4 Version DeviceType    device -> host  MBusMessage (a received wireless M-Bus frame
     *         CI Payload...                                                  without L-field and CRCs; M and A in the
     *                                                                        order of the air, lowest byte first;
     *                                                                        Rssi in dBm, signed)
     */
    public class KernerTranscoder
    {
        private const byte TypeGetParameter = 0x01;
        private const byte TypeParameter = 0x02;
        private const byte TypeMBus = 0x03;
        private const byte StatusId = 0xFF;
        private const int MBusHeaderLength = 11;

        private readonly KernerParameterTranscoder _parameterTranscoder;

        public KernerTranscoder(KernerParameterTranscoder parameterTranscoder_)
        {
            _parameterTranscoder = parameterTranscoder_;
        }

        public void Write(Stream stream_, KernerMessage message_)
        {
            var request = message_ as SingleByteParameterRequest;
            var parameter = message_ as KernerParameter;
            var status = message_ as StatusMessage;
            var mbus = message_ as MBusMessage;

            if (request != null)
            {
                stream_.WriteByte(TypeGetParameter);
                stream_.WriteByte(request.ParameterId);
            }
            else if (parameter != null)
            {
                stream_.WriteByte(TypeParameter);
                stream_.WriteByte(parameter.Id);
                parameter.WriteCore(stream_);
            }
            else if (status != null)
            {
                stream_.WriteByte(TypeParameter);
                stream_.WriteByte(StatusId);
                stream_.WriteByte(status.NetworkId);
                stream_.WriteByte((byte)(status.Status ? 0x00 : 0x01));
            }
            else if (mbus != null)
            {
                stream_.WriteByte(TypeMBus);
                stream_.WriteByte((byte)mbus.ReceivedSignalStrength);
                stream_.WriteByte(mbus.Control);
                stream_.Write(BitConverter.GetBytes(mbus.ManufacturerId), 0, 2);
                stream_.Write(BitConverter.GetBytes(mbus.Address), 0, 4);
                stream_.WriteByte(mbus.Version);
                stream_.WriteByte(mbus.DeviceType);
                stream_.WriteByte(mbus.ControlInformation);
                stream_.Write(mbus.Payload, 0, mbus.Payload.Length);
            }
            else
            {
                throw new NotSupportedException("Unknown Kerner message " + message_.GetType());
            }
        }

        /// <summary>
        /// The message in the frame, or null if it is unknown or too short.
        /// </summary>
        public KernerMessage Read(Stream frame_)
        {
            var data = new byte[frame_.Length - frame_.Position];
            frame_.Read(data, 0, data.Length);

            if (data.Length < 2)
                return null;

            switch (data[0])
            {
                case TypeGetParameter:
                    return new SingleByteParameterRequest(data[1]);
                case TypeParameter:
                    if (data[1] == StatusId)
                    {
                        if (data.Length < 4)
                            return null;
                        return new StatusMessage { NetworkId = data[2], Status = data[3] == 0x00 };
                    }

                    var parameter = _parameterTranscoder.Create(data[1]);
                    if (parameter == null || !parameter.Read(new MemoryStream(data, 2, data.Length - 2)))
                        return null;
                    return parameter;
                case TypeMBus:
                    if (data.Length < MBusHeaderLength + 1)
                        return null;
                    var payload = new byte[data.Length - MBusHeaderLength - 1];
                    Array.Copy(data, MBusHeaderLength + 1, payload, 0, payload.Length);
                    return new MBusMessage
                    {
                        ReceivedSignalStrength = (sbyte)data[1],
                        Control = data[2],
                        ManufacturerId = BitConverter.ToUInt16(data, 3),
                        Address = BitConverter.ToUInt32(data, 5),
                        Version = data[9],
                        DeviceType = data[10],
                        ControlInformation = data[11],
                        Payload = payload
                    };
                default:
                    return null;
            }
        }
    }
}
