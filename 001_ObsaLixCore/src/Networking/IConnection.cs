using System.Threading;
using System.Threading.Tasks;

namespace ObsaLix.Core.Networking
{
	/// <summary>
	/// Categories a connection failure is reported as; General is the first member and value zero.
	/// </summary>
	public enum ConnectionError
	{
		General,
		HostNotFound,
		AccessDenined,
		HostUnreachable,
		Timeout,
		ConnectionRefused
	}

	/// <summary>
	/// Connection lifecycle; InUse is a separate state from Open, and the state is settable.
	/// </summary>
	public enum ConnectionState
	{
		Closed,
		Opening,
		Open,
		InUse
	}

	/// <summary>
	/// Connection handles communication to the Matrix device.
	/// </summary>
	public interface IConnection
	{
		string Name { get; set; }

		ConnectionState State { get; set; }

		Task ConnectAsync();

		Task DisconnectAsync();

		/// <summary>
		/// Delimiter defaults to CRLF; pass another string for a device that ends lines
		/// differently.
		/// </summary>
		Task<string> ReadLineAsync(CancellationToken ct, string delimiter = "\r\n");

		/// <summary>
		/// Defaults to CRLF like ReadLineAsync, so writes and reads agree unless one is overridden.
		/// </summary>
		Task WriteLineAsync(string line, CancellationToken ct, string delimiter = "\r\n");

		Task ClearBuffers();
	}

	/// <summary>
	/// Implemets the behaviour of an open TCP connection
	/// </summary>
	public interface IEthernetConnection : IConnection
	{
		string Host { get; set; }

		int Port { get; set; }
	}

	/// <summary>
	/// Implemets the behaviour of the serial port connection
	/// </summary>
	public interface ISerialConnection : IConnection
    {
        string PortName { get; set; }
        int BaudRate { get; set; }

		string[] GetPortNames();
	}

	/// <summary>
	/// Provides an interface for establishing SSL enabled Ethernet connection to the device.
	/// </summary>
	/// <seealso cref="ObsaLix.Core.Networking.IEthernetConnection" />
	public interface IWebSocketConnection : IEthernetConnection
	{
		/// <summary>
		/// Selects secure or plain transport for the same Host and Port.
		/// </summary>
		bool IsSecureConnection { get; set; }
	}
}
