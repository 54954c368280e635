/*
 * Wraps a SerialPort as a line-based connection. The constructor sets the port name and baud rate.
 * ConnectAsync sets 8 data bits, one stop bit, no parity and no handshake, then opens the port.
 * The read, write and clear methods then run against that open port on thread-pool tasks. Failures
 * while opening are rethrown as ConnectionException with a ConnectionError code, and State moves
 * to Opening and then to Open or Closed. DisconnectAsync closes and disposes the port and clears
 * the field, so it has to be the last call.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Networking;
using MvvmCross.Platform;

namespace ObsaLix.WPF.Networking
{
    public class SerialConnection : ConnectionBase, ISerialConnection
    {
        /// <summary>
        /// Created with the instance so the constructor's property setters can write straight into
        /// it. ConnectAsync adds the remaining port settings later.
        /// </summary>
        private SerialPort _serialPort = new SerialPort();

        public SerialConnection(string portName = "COM1", int baudRate = 115200)
        {
            PortName    = portName;
            BaudRate    = baudRate;
        }

        public string PortName
        {
            set
            {
                // Setting the port name also sets the inherited Name, so both always hold the same
                // value.
                _serialPort.PortName= Name = value;
                RaisePropertyChanged(nameof(PortName));
            }
            get => _serialPort.PortName;
        }

        public int BaudRate
        {
            set
            {
                _serialPort.BaudRate = value;
                RaisePropertyChanged(nameof(BaudRate));
            }
            get => _serialPort.BaudRate;
        }

        public string[] GetPortNames()
        {
            return SerialPort.GetPortNames();
        }

        public override Task ConnectAsync()
        {
            // The open runs on a thread-pool task so a slow Open does not block the caller's
            // thread.
            return Task.Run(() =>
            {
                try
                {
                    State = ConnectionState.Opening;

                    _serialPort.StopBits    = StopBits.One;
                    _serialPort.DataBits    = 8;  
                    _serialPort.Parity      = Parity.None; 
                    _serialPort.Handshake   = Handshake.None;

                    _serialPort.ErrorReceived   += _serialPort_ErrorReceived;
                    _serialPort.Disposed        += _serialPort_Disposed;
                    _serialPort.PinChanged      += _serialPort_PinChanged;

                    // Reads have no time limit, so ReadLine returns only once a whole line ending
                    // in the delimiter has arrived. Writes throw a TimeoutException after 3000 ms.
                    _serialPort.ReadTimeout = Timeout.Infinite;
                    _serialPort.WriteTimeout = 3 * 1000;

                    _serialPort.NewLine = "\r\n";
                    _serialPort.Encoding = Encoding.UTF8;

                    _serialPort.Open();

                    if (_serialPort.IsOpen)
                    {
                        // Bytes left in the driver buffers from before the open are dropped, so
                        // the first read starts on fresh data.
                        _serialPort.DiscardInBuffer();
                        _serialPort.DiscardOutBuffer();

                        State = ConnectionState.Open;
                    } else
                    {
                        State = ConnectionState.Closed;
                        // TimeoutException is not an IOException, so this one falls through to the
                        // last catch. The caller receives it as a ConnectionException with
                        // ConnectionError.General.
                        throw new TimeoutException("Timed out trying to connect");
                    }

                }
                catch (IOException ex)
                {
                    var error = ConnectionError.General;
                    // Two specific HResult values map to AccessDenined and HostNotFound; any other
                    // IOException stays General. For example, an IOException with HResult
                    // -2146232800 leaves as ConnectionException(HostNotFound).
                    switch (ex.HResult)
                    {
                        case -2147024891:
                            error   = ConnectionError.AccessDenined;
                            break;
                        case -2146232800:
                            error = ConnectionError.HostNotFound;
                            break;
                    }
                    throw new ConnectionException(error, ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    throw new ConnectionException(ConnectionError.AccessDenined, ex);
                }
                catch (Exception ex)
                {
                    throw new ConnectionException(ConnectionError.General, ex);
                }
            });
        }

        private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            Mvx.TaggedTrace("sc", $"****** DataReceived  ******** SERIAL PORT: {_serialPort.BytesToRead}");
        }
        private void _serialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            Mvx.TaggedWarning("sc", $"****** PinChanged  ******** SERIAL PORT: {e.EventType}");
        }
        private void _serialPort_Disposed(object sender, EventArgs e)
        {
            Mvx.TaggedWarning("sc", $"****** Disposed  ******** SERIAL PORT");
        }
        private void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            Mvx.TaggedError("sc", $"****** ERROR  ******** SERIAL PORT: {e.EventType}");
        }

        public override Task DisconnectAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // Errors from discarding or closing are swallowed, so the finally block still
                    // disposes the port and sets State to Closed.
                    _serialPort.DiscardInBuffer();
                    _serialPort.DiscardOutBuffer();
                    _serialPort.Close(); 
                }
                catch { }
                finally
                {
                    _serialPort?.Dispose();
                    _serialPort = null;
                    State = ConnectionState.Closed;
                }
            });
        }

        public override Task<string> ReadLineAsync(CancellationToken ct, string delimiter = "\r\n")
        {
            return Task.Run(() =>
            {
                // NewLine is a single setting for the whole port, so each read and write sets it
                // from its own delimiter first. ReadLine removes the delimiter from the returned
                // text.
                _serialPort.NewLine = delimiter;
                return _serialPort.ReadLine();
            });
        }

        public override Task WriteLineAsync(string line, CancellationToken ct, string delimiter = "\r\n")
        {
            return Task.Run(() =>
            {
                _serialPort.NewLine = delimiter;
                _serialPort.WriteLine(line);
            });
        }

        public override Task ClearBuffers()
        {
            return Task.Run(() =>
            {
                // Drops unread input and unsent output but leaves the port open.
                _serialPort.DiscardInBuffer();
                _serialPort.DiscardOutBuffer();
            });
        }
    }
}
