using Act46FormsModel.BusinessObjects;

namespace Act46ApplicationLib.ReadoutController
{
	/// <summary>
	/// Receives the device packages of a readout (see ReadoutModel).
	/// </summary>
	public interface IReceivedDevicePackagesHandler
	{
		int GetNextPackageId();

		void OnReceivedDevicePackageModel(DevicePackageModel devicePackageModel_);
	}
}
