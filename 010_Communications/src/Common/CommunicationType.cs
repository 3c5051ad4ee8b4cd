/*
 * Lists the kinds of communication channel that a settings object reports through its
 * CommunicationType property.
 */
namespace Communications.Common
{
    /// <summary>
    /// Available communication types
    /// </summary>
    public class CommunicationType
    {
        public enum EType
        {
            None,
            IrdaCom,
            Bluetooth,
            Com,
            TCP_IP,
            GSM
        }
    }
}
