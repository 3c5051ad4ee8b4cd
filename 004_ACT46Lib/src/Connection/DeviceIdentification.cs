/*
 * Identifies the device behind an open stream. It repeats the _nke telegram until the MBusAck byte
 * arrives, sends _applicationReset and expects another acknowledgement, then sends _reqUd2 and
 * reads one long frame. The frame's user data is parsed with MbusLib, and two of its items plus
 * the ident form the DataCollectorId. Identify wraps InternalIdentify and turns every failure into
 * false with an Error value. Cancellation and the timeout watchdogs set Error first and then close
 * the stream, which unblocks pending reads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ACT46Lib.Logging;
using CommonTools;
using MbusLib;

namespace ACT46Lib.Connection
{
	internal class DeviceIdentification
	{
		#region Construction / Destruction

		public DeviceIdentification()
		{
		}

		#endregion

		#region Identification

		public bool Identify(Stream stream_, CancellationToken cancellationToken_)
		{
			Error = DeviceIdentificationErrors.None;

			try
			{
				return InternalIdentify(stream_, cancellationToken_);
			}
			catch (ProtocolViolationException ex)
			{
				Error = DeviceIdentificationErrors.UnexpectedAnswer;
				Logger.Exception("Identification failed", ex, LogLevels.Warning);
			}
			catch (EndOfStreamException ex)
			{
				// Closing the stream also ends reads, so an end of stream caused by a timeout
				// watchdog stays reported as Timeout.
				if (Error != DeviceIdentificationErrors.Timeout)
				{
					Error = DeviceIdentificationErrors.Disconnected;
					Logger.Exception("Identification failed", ex, LogLevels.Warning);
				}
			}
			catch (TimeoutException ex)
			{
				Error = DeviceIdentificationErrors.Timeout;
				Logger.Exception("Identification failed", ex, LogLevels.Warning);
			}
			catch (Exception ex)
			{
				// Keeps a Timeout or Canceled error already set by a watchdog or the cancellation
				// callback, since closing the stream makes pending I/O fail with other exceptions.
				if ((Error != DeviceIdentificationErrors.Timeout) && (Error != DeviceIdentificationErrors.Canceled))
				{
					Error = DeviceIdentificationErrors.UnknownError;
					Logger.Exception("Error during identification: ", ex, LogLevels.Error);
				}
			}

			return false;
		}

		private bool InternalIdentify(Stream stream_, CancellationToken cancellationToken_)
		{
			_stream = stream_;

			CancellationTokenSource cancellationOccurredSource = null;
			using (var cancellationRegistration = cancellationToken_.Register(() =>
			{
				Error = DeviceIdentificationErrors.Canceled;
				_stream.Close();
			}))
			{
				try
				{
					if (cancellationToken_.IsCancellationRequested)
					{
						Error = DeviceIdentificationErrors.Canceled;
						_stream.Close();
						return false;
					}

					// A stream that supports timeouts gets a per-read limit of Timeout ms. Any
					// other stream gets a 30 second watchdog that closes it, unless
					// cancellationOccurredSource was canceled by the finally block or by token
					// cancellation.
					if (_stream.CanTimeout)
					{
						_stream.ReadTimeout = Timeout;
					}
					else
					{
						cancellationOccurredSource = new CancellationTokenSource();
						var cancellationOccurredRegistration = cancellationToken_.Register(cancellationOccurredSource.Cancel);

						Task.Delay(TimeSpan.FromSeconds(30), cancellationToken_).ContinueWith(task_ =>
						{
							if (!cancellationOccurredSource.IsCancellationRequested)
							{
								Error = DeviceIdentificationErrors.Timeout;
								_stream.Close();
							}

							cancellationOccurredRegistration.Dispose();
						});
					}

					var stop = new ManualResetEventSlim();
					var gotAck = new ManualResetEventSlim();

					Task.Factory.StartNew(() =>
					{
						try
						{
							// Makes at most 10 attempts: 1.5 s for the first and 3 + 1.5 s for
							// each retry, so about 42 s pass before Timeout is declared.
							for (int i = 0; i < 10; ++i)
							{
								if (gotAck.IsSet)
									break;

								if (i != 0)
								{
									// to push out some trash...
									Thread.Sleep(3000);
									_stream.Write(new[] { (byte) 0xC0, (byte) 0xC0 }, 0, 2);
								}

								_stream.Write(_nke, 0, _nke.Length);
								Thread.Sleep(Timeout);
							}

							if (!gotAck.IsSet)
							{
								Error = DeviceIdentificationErrors.Timeout;
								_stream.Close();
							}
						}
						finally
						{
							stop.Set();
						}
					}, TaskCreationOptions.LongRunning);

					// Reads until the acknowledgement arrives or the sender task finishes. Wrong
					// bytes, read timeouts and end of stream only cause a retry; any other
					// exception aborts.
					while (!stop.IsSet)
					{
						try
						{
							EnsureNextReadByteIs(MBusAck);
							gotAck.Set();
							break;
						}
						catch (Exception ex)
						{
							if (!(ex is ProtocolViolationException || ex is TimeoutException || ex is EndOfStreamException))
								throw;
						}
					}

					// Also reached when the sender task gave up, after it has already set Timeout
					// and closed the stream.
					_stream.Write(_applicationReset, 0, _applicationReset.Length);
					EnsureNextReadByteIs(MBusAck);
					_stream.Write(_reqUd2, 0, _nke.Length);

					// 261 bytes holds the largest possible frame: a length byte of at most 255
					// plus 6 framing bytes.
					int count = 261;
					byte[] buffer = new byte[count];
					int offset = 0;
					int bytesLeft = 4;

					// The whole response must arrive within Timeout ms of the request, read in
					// steps 20 ms apart.
					var tc = Environment.TickCount;
					while ((Environment.TickCount - tc) <= Timeout)
					{
						int read = _stream.Read(buffer, offset, bytesLeft);

						offset += read;
						bytesLeft -= read;

						// After the 4 header bytes, bytes 0 and 3 must be 0x68 and bytes 1 and 2
						// must agree. A length L means the frame totals L + 6 bytes, so L = 50
						// leaves 52 bytes to read. Any L below 8 is rejected.
						if (offset == 4)
						{
							if (buffer[0] == 0x68 && buffer[3] == 0x68)
							{
								byte telegramLength = buffer[1];
								if (telegramLength == buffer[2])
								{
									bytesLeft = (telegramLength + 6) - 4;

									if (bytesLeft >= 10)
										continue;

									return false;
								}
							}

							return false;
						}

						if (bytesLeft == 0)
						{
							if (buffer[6] != 0x72)
							{
								return false;
							}

							// The user data leaves out the 7 leading and 2 trailing bytes, so a
							// 56-byte frame gives 47 bytes parsed from index 7.
							int telegramLength = offset - 9;
							var userData = new MbusTelegramUserData72ReadStream((byte)telegramLength);
							var reader = new MbusStreamReader(buffer, 7, telegramLength);
							userData.Parse(reader);

							if (userData.Valid)
							{
								UserData = userData;
								return CreateIdentificationString(userData);
							}
						}

						Thread.Sleep(20);
					}
				}
				finally
				{
					if (cancellationOccurredSource != null)
					{
						cancellationOccurredSource.Cancel();
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Returns true only when the user data and both looked-up items are valid. The debug
		/// logging sits in its own try, so a formatting error cannot fail identification.
		/// </summary>
		private bool CreateIdentificationString(MbusTelegramUserData72ReadStream userData_)
		{
			var items = userData_.GetList().Cast<DescriptionItem>().ToList();

			if (Logger.IsDebugEnabled)
			{
				try
				{
					Logger.Debug("Identification: " + string.Join("; ", items.Select(item_ => string.Format("{0}: {1}", item_.Name, item_.Value))));
				}
				catch (Exception ex)
				{
					Logger.Exception("Identification error", ex, LogLevels.Error);
				}
			}

			var idItem = items.FirstOrDefault(item_ => (item_.Valid && (item_.Id == 66678)));
			int ident = userData_.Ident;
			var typeItem = items.FirstOrDefault(item_ => (item_.Valid && (item_.Id == 65804)));

			if (userData_.Valid &&
				(idItem != null) && idItem.Valid &&
				(typeItem != null) && typeItem.Valid)
			{
				DataCollectorId = new DataCollectorId(idItem.Value, ident, typeItem.Value);
				return true;
			}

			return false;
		}

		/// <summary>
		/// On a mismatch, the method waits 500 ms and then reads everything pending, with a 1 s
		/// watchdog that closes the stream if nothing arrives. The byte still counts as matched
		/// when the wrong byte was 0xC0 and exactly the expected byte follows, or when the burst
		/// ends with 0xC0 followed by the expected byte. For example, reading C0 and then E5 passes
		/// for MBusAck.
		/// </summary>
		private void EnsureNextReadByteIs(byte byteToMatch_)
		{
			byte readByte = ReadByte();
			if (readByte != byteToMatch_)
			{
				Logger.Debug("EnsureNextReadByteIs(): Received wrong byte: " + readByte.ToString("X2") + "h");

				Thread.Sleep(500);
				var buffer = new byte[1024];

				object syncLock = new object();
				bool hasReceivedData = false;
				bool streamOpen = true;

				Task.Delay(TimeSpan.FromSeconds(1)).ContinueWith(task_ =>
				{
					// The shared lock decides whether the reader or the watchdog came first; a
					// burst that arrives after the close is not accepted.
					lock (syncLock)
					{
						if (!hasReceivedData)
						{
							Logger.Debug("EnsureNextReadByteIs(): Not data received. Closing stream.");
							streamOpen = false;
							_stream.Close();
						}
					}
				});

				try
				{
					int received = _stream.Read(buffer, 0, buffer.Length);
					lock (syncLock)
					{
						Logger.Debug("EnsureNextReadByteIs(): Received " + BitConverter.ToString(buffer, 0, received));
						hasReceivedData = true;

						if (streamOpen)
						{
							if (received == 1 && readByte == 0xC0 && buffer[0] == byteToMatch_)
								return;
							if (received > 1 && buffer[received - 1] == byteToMatch_ && buffer[received - 2] == 0xC0)
								return;
						}
					}
				}
				catch
				{
				}

				throw new ProtocolViolationException(string.Format("Expected byte {0:X2}h, but got {1:X2}h.", byteToMatch_, readByte));
			}
		}

		/// <summary>
		/// End of data and read timeouts both become EndOfStreamException, which callers treat as a
		/// missing answer.
		/// </summary>
		private byte ReadByte()
		{
			try
			{
				int readByte = _stream.ReadByte();
				if (readByte != -1)
				{
					if (Logger.IsDebugEnabled)
					{
						Logger.Debug("ReadByte: " + readByte.ToString("X2") + "h");
					}

					return (byte)readByte;
				}
			}
			catch (TimeoutException)
			{
			}

			throw new EndOfStreamException();
		}

		#endregion

		#region Properties

		public DataCollectorId DataCollectorId { get; private set; }
		public MbusRWItemBase UserData { get; private set; }
		public DeviceIdentificationErrors Error { get; private set; }

		#endregion

		#region Fields

		/// <summary>
		/// In milliseconds; used as the read timeout, the wait after each _nke attempt and the
		/// window for the data response.
		/// </summary>
		private const int Timeout = 1500;

		private readonly byte[] _nke = { 0x10, 0x40, 0xFE, 0x3E, 0x16 };
		private readonly byte[] _applicationReset = { 0x68, 0x03, 0x03, 0x68, 0x73, 0xFE, 0x50, 0xC1, 0x16 };
		private readonly byte[] _reqUd2 = { 0x10, 0x5B, 0xFE, 0x59, 0x16 };

		private const byte MBusAck = 0xE5;

		private static readonly ILog Logger = LogManager.Current.GetLogger(typeof(DeviceIdentification));
		private Stream _stream;

		#endregion
	}
}
