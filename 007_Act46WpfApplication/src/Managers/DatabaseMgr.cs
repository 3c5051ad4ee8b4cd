/*
 * Defines two file-related enumerations. The filter index values are explicit, running from zero
 * to five.
 */
namespace Act46WpfApplication.Managers
{
    public enum SaveFileMultiImputFilterIndex
    {
        NOTHING = 0,
        AHW = 1,
        PLT = 2,
        REP_STDD = 3,
        REP_OZW = 4,
        XML = 5,
    }

    public enum DatabaseSourceFileOptions { Invalid, None, AHW, Plant, Sdf }
}
