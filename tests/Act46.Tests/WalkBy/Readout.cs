/*
 * Records every IReadoutHandler callback into thread-safe collections that tests read with Next,
 * which blocks until an item arrives or the timeout passes. The static helpers let a test run a
 * ReadoutController without a serial port: On wraps any Stream in a TestCommunicationAsync, Start
 * uses Set to give the controller's non-public members their values by reflection and then invokes
 * StartCore, and Call invokes a non-public parameterless method. Set and Call throw when a member
 * of that name cannot be found.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ACT46Lib.Connection;
using ACT46Lib.Readout;
using Communications.Common;
using Communications.Comport;
using MBusInteractionLib;

namespace Act46.Tests.WalkBy
{
    // The IReadoutHandler the program gives the readout, recording what it is told.
    internal class Readout : IReadoutHandler
    {
        /// <summary>
        /// Each collection gets one entry per callback, added from whatever thread makes the
        /// callback and taken by the test thread.
        /// </summary>
        public readonly BlockingCollection<WirelessMBusModes> Modes = new BlockingCollection<WirelessMBusModes>();
        public readonly BlockingCollection<List<MBusItem>> MeterData = new BlockingCollection<List<MBusItem>>();
        public readonly BlockingCollection<List<MBusItem>> DongleData = new BlockingCollection<List<MBusItem>>();
        public readonly BlockingCollection<ReadoutStoppingReason> Ended = new BlockingCollection<ReadoutStoppingReason>();
        public readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();
        public readonly ManualResetEventSlim Started = new ManualResetEventSlim();

        /// <summary>
        /// OnConnected records nothing; none of these tests checks for it.
        /// </summary>
        public void OnConnected() { }
        public void OnReadoutStarted() { Started.Set(); }
        public void OnReadoutEnded(ReadoutStoppingReason reason_) { Ended.Add(reason_); }
        /// <summary>
        /// A failed start becomes an exception in Errors, so tests see it together with the
        /// OnReadoutError reports.
        /// </summary>
        public void OnReadoutStartingFailed() { Errors.Enqueue(new InvalidOperationException("starting failed")); }
        public void OnReadoutError(Exception details_) { Errors.Enqueue(details_); }
        public void OnMbusData(IEnumerable<MBusItem> mbusItems_) { MeterData.Add(mbusItems_.ToList()); }
        public void OnDongleData(IEnumerable<MBusItem> mbusItems_) { DongleData.Add(mbusItems_.ToList()); }
        public void OnWirelessMBusModeChanged(WirelessMBusModes newMode_) { Modes.Add(newMode_); }

        /// <summary>
        /// TryTake removes the item, so successive calls return the reports in order; if nothing
        /// arrives within timeout_ (8 s by default) it throws instead of returning a default,
        /// failing the test with "nothing reported".
        /// </summary>
        public T Next<T>(BlockingCollection<T> collection_, int timeout_ = 8000)
        {
            T item;
            if (!collection_.TryTake(out item, timeout_))
                throw new TimeoutException("nothing reported");
            return item;
        }

        /// <summary>
        /// Does what ReadoutController.StartReadout does once ConnectionHelper.Connect has opened the port (a serial
        /// port can't be opened here): the connection, the communication on the given stream, the token, StartCore.
        /// </summary>
        public static bool Start(ReadoutController controller_, ConnectionParameters parameters_, ICommunicationAsync communication)
        {
            // The connector is given the communication through its private field, so no port is
            // opened for it.
            var connector = new ComportConnector();
            Set(connector, "communication", communication);
            var cancellationTokenSource = new CancellationTokenSource();

            Set(controller_, "ConnectionParameters", parameters_);
            Set(controller_, "_isReadoutRunning", true);
            // The ConnectionHelper is built from the same parameters, with the connector whose
            // communication was set above.
            Set(controller_, "Connection", new ConnectionHelper(parameters_, true) { Connector = connector });
            // The token comes from the same source stored in _cancellationTokenSource, so
            // cancelling that source cancels the token StartCore is given.
            Set(controller_, "_cancellationTokenSource", cancellationTokenSource);
            Set(controller_, "CancellationToken", cancellationTokenSource.Token);
            Set(controller_, "Communication", communication);
            // StartCore is looked up on ReadoutController and not on the controller's own type,
            // because reflection on a derived type does not find a private method declared in a
            // base class.
            return (bool)typeof(ReadoutController).GetMethod("StartCore", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller_, null);
        }

        /// <summary>
        /// The communication of a serial port, on the given stream.
        /// </summary>
        public static ICommunicationAsync On(Stream stream_)
        {
            // The TestCommunicationAsync gets an empty ScenarioSequence and is then pointed at the
            // stream through its Stream member.
            var communication = new TestCommunicationAsync(new ScenarioSequence());
            Set(communication, "Stream", stream_);
            return communication;
        }

        /// <summary>
        /// Walks from the runtime type up through the base types and sets the first match, a
        /// property or else a field. A property is only taken on the type that declares it, so one
        /// with a private setter is set through the PropertyInfo of its declaring type, where that
        /// setter can be found. If no level has the name, MissingMemberException names the runtime
        /// type.
        /// </summary>
        public static void Set(object target_, string name_, object value_)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var type = target_.GetType(); type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name_, flags);
                if (property != null && property.DeclaringType == type)
                {
                    property.SetValue(target_, value_);
                    return;
                }
                var field = type.GetField(name_, flags);
                if (field != null)
                {
                    field.SetValue(target_, value_);
                    return;
                }
            }
            throw new MissingMemberException(target_.GetType().Name, name_);
        }

        public static object Call(object target_, string name_)
        {
            // Unlike Set, only the runtime type is searched, so the method must be declared on
            // that type or be non-private in a base; the result is what the method returns, null
            // for a void method.
            return target_.GetType().GetMethod(name_, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target_, null);
        }
    }
}
