using System.Collections.Generic;
using System.Reflection;
using Act46ApplicationLib.ReadoutController;
using Act46FormsModel.BusinessObjects;
using ACT46Lib.Readout;
using BusinessObjects;
using MbusLib;
using Xunit;

namespace Act46.Tests.App
{
    /// <summary>
    /// ReadoutModel turns a readout's MBusItems into a DevicePackageModel for the received-packages handler.
    /// OnMbusData/OnDongleData queue that work on the WPF dispatcher (none under Mono), so the queued step is called.
    /// </summary>
    public class ReadoutModelTests : IReceivedDevicePackagesHandler
    {
        private readonly List<DevicePackageModel> _received = new List<DevicePackageModel>();

        int IReceivedDevicePackagesHandler.GetNextPackageId()
        {
            return _received.Count + 1;
        }

        void IReceivedDevicePackagesHandler.OnReceivedDevicePackageModel(DevicePackageModel devicePackageModel_)
        {
            _received.Add(devicePackageModel_);
        }

        [Theory]
        [InlineData(false, true, DevicePackage.EDeviceType.StandardDevice)]   // a meter's telegram with its date
        [InlineData(false, false, null)]                                    // a meter's telegram without date or time is dropped
        [InlineData(true, false, DevicePackage.EDeviceType.CollectorDevice)] // the collector's own data
        public void ReadoutItems_BecomeAPackageForTheHandler(bool isDongleData, bool withDate, DevicePackage.EDeviceType? expected)
        {
            var items = new List<MBusItem>
            {
                new MBusItem(MbusConst.LEVEL_1_DATA_ID, true, "12345678", "", null),
                new MBusItem(MbusConst.APPL_VER_SUB_TYPE_ID, true, "4", "", null),
            };
            if (withDate)
            {
                items.Add(new MBusItem(0x1006C, true, "18.12.2026", "", null));
            }
            MethodInfo saveWtzData = typeof(ReadoutModel).GetMethod("SaveWtzData", BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(bool), typeof(IEnumerable<MBusItem>) }, null);

            saveWtzData.Invoke(new ReadoutModel(this), new object[] { isDongleData, items });

            if (expected == null)
            {
                Assert.Empty(_received);
                return;
            }
            DevicePackageModel package = Assert.Single(_received);
            Assert.Equal(expected, package.DeviceType);
            Assert.Equal(12345678, package.DeviceNumber);
            Assert.Equal(1, package.DeviceItems[0].Object_Package_ID);
            // medium 4 (heat) is grouped with 12 (DeviceCategories Wmz)
            Assert.Equal(12, package.DeviceGroupIndex);
        }
    }
}
