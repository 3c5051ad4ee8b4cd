namespace Bravovo.Protocol.Kerner
{
    /// <summary>
    /// The device's answer to a command; NetworkId 0 is the device itself.
    /// </summary>
    public class StatusMessage : KernerMessage
    {
        public byte NetworkId { get; set; }

        public bool Status { get; set; }
    }
}
