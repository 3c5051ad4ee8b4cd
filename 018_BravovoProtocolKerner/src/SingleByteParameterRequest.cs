namespace Bravovo.Protocol.Kerner
{
    /// <summary>
    /// Asks the device for the value of one parameter.
    /// </summary>
    public class SingleByteParameterRequest : KernerMessage
    {
        public SingleByteParameterRequest(byte parameterId_)
        {
            ParameterId = parameterId_;
        }

        public byte ParameterId { get; private set; }

        public override string ToString()
        {
            return string.Format("{0}(Id=0x{1:X2})", typeof(SingleByteParameterRequest).Name, ParameterId);
        }
    }
}
