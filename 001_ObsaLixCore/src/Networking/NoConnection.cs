/*
 * Holds an IPv4 address as an unsigned 32-bit value kept in a long. It is built from a number,
 * from four bytes or from a dotted-decimal, hexadecimal or decimal string, and converts back to
 * bytes or dotted text. Also defines an exception carrying a ConnectionError, and an IConnection
 * whose members do nothing, report Closed and read empty lines.
 */
using System.Threading;
using System.Threading.Tasks;

namespace ObsaLix.Core.Networking
{
    public class IPAddressHolder
    {
        public IPAddressHolder(long address) 
        {
            // Masking to the low 32 bits and comparing rejects negatives and values above
            // 0xFFFFFFFF, so _address always fits in four unsigned bytes.
            long value = address & 0xffffffffL;
            if (address != value) 
            {
                throw new System.ArgumentException("address out of range");
            }
            _address = address;
        }

        public IPAddressHolder(byte[] address, int offset) 
        {
            if (address == null)
            {
                throw new System.ArgumentException("address cannot be null");
            }

            // Four bytes are read starting at offset, so offset + 4 must not pass the end of the
            // array.
            if (offset + 4 > address.Length)
            {
                throw new System.ArgumentException("address array too short");
            }

            _address = 0;
            for (int i = 0; i < 4; i++) 
            {
                // Shifts in one byte per pass with the first byte most significant, so
                // 192,168,1,10 yields 3232235786.
                _address = (_address << 8) + address[offset + i];
            }
        }

        public IPAddressHolder(byte[] address) 
            : this(address, 0) 
        {
        }

        public long GetAddress()
        {
            return _address;
        }

        public byte[] GetAddressBytes()
        {
            // Big-endian, the reverse of the constructor's accumulation, so a four-byte array
            // round-trips unchanged.
            var buffer = new byte[4];
            buffer[0] = (byte)(_address >> 24);
            buffer[1] = (byte)(_address >> 16);
            buffer[2] = (byte)(_address >> 8);
            buffer[3] = (byte)_address;
            return buffer;
        }

        public static IPAddressHolder Parse(string ipString) 
        {
            if (ipString == null) 
            {
                throw new System.ArgumentException("ipString cannot be null");
            }
            // A '.' anywhere selects dotted-decimal. Otherwise a 0x or 0X prefix selects
            // hexadecimal, and anything else is read as plain decimal. Each failure is rethrown as
            // an ArgumentException naming the input and the form tried.
            if (ipString.IndexOf('.') >= 0) 
            {
                // dotted-decimal
                try 
                {
                    var address = new byte[4];
                    var sub = ipString;
                    for (int i = 0; i < 4; i++) 
                    {
                        int index = sub.IndexOf('.');
                        if (index < 0) 
                        {
                            if (i != 3) 
                            {
                                throw new System.ArgumentException("too few '.'s");
                            }
                            // The last part has no trailing '.', so it runs to the end of the
                            // remaining text.
                            index = sub.Length;
                        }

                        var value = sub.Substring(0, index);
                        // NumberStyles.None allows only digits, so signs, spaces or an empty part
                        // throw, and values above 255 overflow; both are caught below.
                        address[i] = byte.Parse(value, System.Globalization.NumberStyles.None);

                        if (i != 3)
                        {
                            // A '.' at the very end leaves nothing for the next part, so 1.2.3.
                            // fails here.
                            if (index + 1 >= sub.Length)
                            {
                                throw new System.ArgumentException("too few values");
                            }
                            sub = sub.Substring(index + 1);
                        }
                    }
                    return new IPAddressHolder(address);
                }
                catch (System.Exception ex) 
                {
                    throw new System.ArgumentException("ipString (" + ipString + ") cannot be parsed as dotted-decimal (" + ex.Message + ")");
                }
            }
            else
            {
                if (ipString.StartsWith("0x", System.StringComparison.OrdinalIgnoreCase))
                {
                    // hexadecimal
                    try
                    {
                        // Values above 0xFFFFFFFF pass long.Parse but are rejected by the
                        // constructor's range check and rewrapped below.
                        return new IPAddressHolder(long.Parse(ipString.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier));
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.ArgumentException("ipString (" + ipString + ") cannot be parsed as hexadecimal (" + ex.Message + ")");
                    }
                }
                else
                {
                    // decimal
                    try
                    {
                        return new IPAddressHolder(long.Parse(ipString, System.Globalization.NumberStyles.None));
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.ArgumentException("ipString (" + ipString + ") cannot be parsed as decimal (" + ex.Message + ")");
                    }
                }
            }
        }

        public static bool TryParse(string ipString, out IPAddressHolder result)
        {
            // Swallows every exception from Parse; result stays null on failure.
            bool retval = false;
            result = null;

            try
            {
                result = Parse(ipString);
                retval = true;
            }
            catch (System.Exception)
            {
            }

            return retval;
        }

        public bool IsValid()
        {
            // Only the all-zero address counts as invalid; every other value passes, including
            // 255.255.255.255.
            return _address != 0;
        }

        public bool IsLinkLocal() 
        {
            // Matches the 169.254.x.x range by checking the two most significant bytes.
            return ((byte)(_address >> 24)) == 169 && ((byte)(_address >> 16)) == 254;
        }

        public override string ToString() 
        {
            var bytes = GetAddressBytes();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < 4; i++) 
            {
                if (i != 0) 
                {
                    sb.Append('.');
                }
                sb.Append((int)bytes[i]);
            }
            return sb.ToString();
        }

        private long _address;
    }

    public class ConnectionException : System.Exception
    {
        public ConnectionError ConnectionError { get; protected set; }

        public ConnectionException(ConnectionError connectionError)
            : base()
        {
            ConnectionError = connectionError;
        }

        /// <summary>
        /// Passes an empty message, so Message below falls back to the inner exception's text.
        /// </summary>
        public ConnectionException(ConnectionError connectionError, System.Exception innerException)
            : base("", innerException)
        {
            ConnectionError = connectionError;
        }

        public override string Message
        {
            get
            {
                // The inner exception's message wins when there is one; otherwise the base message
                // is used.
                return InnerException?.Message ?? base.Message;
            }
        }
    }

    /// <summary>
    /// Every operation completes at once without I/O, and the setters discard their values. State
    /// is always Closed, and ReadLineAsync yields an empty string.
    /// </summary>
    public class NoConnection : IConnection 
    {
        public string Name
        {
            get
            {
                return "No Connection";
            }
            set
            {
            }
        }

        public ConnectionState State
        {
            get
            {
                return ConnectionState.Closed;
            }
            set
            {
            }
        }

        public async Task ClearBuffers()
        {
            return;
        }

        public async Task ConnectAsync()
        {

        }

        public async Task DisconnectAsync()
        {
        }

        public async Task<string> ReadLineAsync(CancellationToken ct, string delimiter = "\r\n")
        {
            return "";
        }

        public async Task WriteLineAsync(string line, CancellationToken ct, string delimiter = "\r\n")
        {

        }        
    }
}
