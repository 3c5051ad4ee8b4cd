namespace ACT46Lib.Connection
{
    /// <summary>
    /// Result of <see cref="DeviceFinder"/>.<see cref="DeviceFinder.TryIdentifyDevice"/>.
    /// </summary>
    public class DeviceFinderIdentificationResult
    {
        internal DeviceFinderIdentificationResult(ConnectionParameters connectionParameters_, DeviceIdentificationResult identificationResult_, DeviceIdentificationErrors identificationError_)
        {
            ConnectionParameters = connectionParameters_;
            IdentificationResult = identificationResult_;
            IdentificationError = identificationError_;
        }

        /// <summary>
        /// Gets the <see cref="ConnectionParameters"/> which the identification uses.
        /// </summary>
        public ConnectionParameters ConnectionParameters { get; private set; }

        /// <summary>
        /// Gets the result of the identification process.
        /// </summary>
        public DeviceIdentificationResult IdentificationResult { get; private set; }

        /// <summary>
        /// Gets the (last) error which occured during identification.
        /// </summary>
        public DeviceIdentificationErrors IdentificationError { get; private set; }
    }
}
