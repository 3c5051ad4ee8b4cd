namespace Bravovo.Protocol.Kerner
{
    /// <summary>
    /// A message of the Kerner protocol (one SLIP frame); the byte layout is in KernerTranscoder.
    /// </summary>
    public abstract class KernerMessage
    {
    }
}
