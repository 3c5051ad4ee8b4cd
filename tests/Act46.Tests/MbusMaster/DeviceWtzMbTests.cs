using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Devices;
using MBusInteractionLib;
using MbusLib;
using Xunit;

namespace Act46.Tests.MbusMaster
{
    /// <summary>
    /// WTZ.MB readout: DeviceWtzMb runs the M-Bus master state machines against the project's simulated slave.
    /// </summary>
    public class DeviceWtzMbTests
    {
        const byte SlaveAddress = 0x37;

        // CI 72 user data: ident (BCD), manufacturer, version, medium, access number, status, signature, records
        const string CollectorData = "78563412" + "4304" + "01" + "00" + "2A" + "00" + "0000" + "0C78" + "78563412";
        const string MeterData = "21436587" + "4304" + "05" + "04" + "10" + "00" + "0000" + "0C13" + "45230100";

        class Run
        {
            public readonly TestCommunicationAsync Communication;
            public readonly DeviceWtzMb Device = new DeviceWtzMb();
            public int Finished = int.MinValue;
            public readonly List<int> Sent = new List<int>();
            public readonly List<int> Errors = new List<int>();
            public readonly ManualResetEvent Done = new ManualResetEvent(false);
            public readonly ManualResetEvent Failed = new ManualResetEvent(false);

            public Run(ScenarioSequence scenario)
            {
                Communication = new TestCommunicationAsync(scenario);
                Device.Protocol = new MbusProtocolAsync(Communication);
                Device.OnReadFinished += (s, e) => { Finished = e.IntData; Done.Set(); };
                Device.OnSendCommand += (s, e) => { lock (Sent) Sent.Add(e.IntData); };
                Device.OnError += (s, e) => { lock (Errors) Errors.Add(e.IntData); Failed.Set(); };
            }
        }

        static ScenarioSequence InitScenario()
        {
            var scenario = new ScenarioSequence();
            scenario.Add(MbusItemBase.MBUS_SND_NKE, new MbusCnfE5());
            scenario.Add(0x53, new MbusCnfE5());                                       // SND_UD application reset
            scenario.Add(MbusItemBase.MBUS_REQ_UD2, new MbusRspUd(SlaveAddress, CollectorData));
            return scenario;
        }

        // The collector, then one meter telegram, then nothing more: the WTZ.MB readout's line (WalkBy)
        internal static ScenarioSequence ReadoutScenario()
        {
            var scenario = InitScenario();
            scenario.Add(MbusItemBase.MBUS_REQ_UD1, new MbusRspUdLong(SlaveAddress, false)); // a meter telegram is waiting
            scenario.Add(MbusItemBase.MBUS_SND_UD_APS, new MbusCnfE5());
            scenario.Add(MbusItemBase.MBUS_REQ_UD2, new MbusRspUd(SlaveAddress, MeterData));
            scenario.Add(MbusItemBase.MBUS_SND_NKE, new MbusCnfE5());
            for (int i = 0; i < 100; i++)
                scenario.Add(MbusItemBase.MBUS_REQ_UD1, new MbusCnfE5());                // no further telegram
            return scenario;
        }

        [Fact]
        public void SlaveThatStopsAnsweringIsReinitializedUntilItStaysSilent()
        {
            var scenario = InitScenario();
            scenario.Add(MbusItemBase.MBUS_SND_NKE, new MbusCnfE5());                  // answers the first reinit only
            var run = new Run(scenario);
            // every REQ_UD1 stays unanswered far longer than a state may wait; the slave is back for the first reinit
            int requests = 0;
            run.Device.OnSendCommand += (s, e) =>
            {
                if (e.IntData == MbusItemBase.MBUS_REQ_UD1)
                {
                    requests++;
                    run.Communication.Delay = 10000;
                }
                else if (e.IntData == MbusItemBase.MBUS_SND_NKE && requests == 1)
                    run.Communication.Delay = 0;
            };

            var watch = Stopwatch.StartNew();
            run.Device.StartReading();
            Assert.True(run.Done.WaitOne(90000), "readout did not end");

            Assert.InRange(watch.ElapsedMilliseconds, 0, 20000);
            Assert.Equal(StateMaschine.DefaultExitCondition.EXIT_NOT_OK, run.Finished);
            Assert.True(run.Failed.WaitOne(5000), "no error reported");
            lock (run.Errors) Assert.Contains((int)DeviceWtzMbBase.Errors.MbusCantReadData, run.Errors);
            // REQ_UD1 unanswered -> SND_NKE answered -> polling again -> REQ_UD1 and SND_NKE unanswered -> end
            lock (run.Sent) Assert.Equal(new[] { 64, 80, 91, 90, 64, 90, 64 }, run.Sent);
        }
    }
}
