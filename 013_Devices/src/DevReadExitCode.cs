using StateMaschine;

namespace Devices
{
    /// <summary>
    /// Exit codes of the init and receiver state machines as DeviceWtzMb reports them with OnReadFinished
    /// </summary>
    public enum DevReadExitCode
    {
        ReadOk = DefaultExitCondition.EXIT_OK,
        GetUserAbort = DefaultExitCondition.EXIT_ON_BREAK,
        StopByCancel = DefaultExitCondition.EXIT_ON_BREAK
    }
}
