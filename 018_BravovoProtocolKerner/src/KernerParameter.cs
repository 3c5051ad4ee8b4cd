using System.IO;

namespace Bravovo.Protocol.Kerner
{
    /// <summary>
    /// A device parameter: its value sent by the device, or a value to set sent by the host.
    /// </summary>
    public abstract class KernerParameter : KernerMessage
    {
        public abstract bool ReadCore(Stream stream_);

        public abstract void WriteCore(Stream stream_);

        protected abstract int MinimumDataLength { get; }

        public abstract byte Id { get; }

        internal bool Read(Stream data_)
        {
            if (data_.Length - data_.Position < MinimumDataLength)
                return false;

            return ReadCore(data_);
        }
    }
}
