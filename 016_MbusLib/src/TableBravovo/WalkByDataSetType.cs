/*
 * Data set kinds; Invalid is zero, so default(WalkByDataSetType) is Invalid.
 */
namespace MbusLib.TableBravovo
{
    public enum WalkByDataSetType
    {
        Invalid = 0,
        Type1 = 1,
        Type2 = 2
    }
}
