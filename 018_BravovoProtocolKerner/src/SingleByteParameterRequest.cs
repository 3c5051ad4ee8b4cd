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
    }
}
