namespace MbusLib
{
    /// <summary>
    ///     Interface describes the MbusItem with its item id, its validity
    ///     and its state flags.
    /// </summary>
    public interface IMbusItemBase
    {
        void SetState(int stateIn, bool set);
        bool IsState(int checkState);
        bool Valid
        {
            get;
        }

        int ItemId
        {
            get;
        }
    }
}
