/*
 * Lists why a readout stopped; Invalid, listed first, is the default zero value.
 */
namespace ACT46Lib.Readout {
  public enum ReadoutStoppingReason {
    Invalid,
    Request,
    Error,
  }
}
