/*
 * Gives connection implementations a shared base. Subclasses supply the async connect, disconnect,
 * line read/write and buffer-clearing operations. This class holds Name and State as bindable
 * properties and offers a helper that tests whether a byte buffer ends with a delimiter.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.Networking
{
    public abstract class ConnectionBase : MvxNotifyPropertyChanged, IConnection
    {
        public abstract Task ConnectAsync();

        public abstract Task DisconnectAsync();

        public abstract Task<string> ReadLineAsync(CancellationToken ct, string delimiter = "\r\n");

        public abstract Task WriteLineAsync(string line, CancellationToken ct, string delimiter = "\r\n");

        public abstract Task ClearBuffers();

        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                // Raised on every assignment, even when the value is unchanged.
                RaisePropertyChanged("Name");
            }
        }

        private ConnectionState _state;

        public ConnectionState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                RaisePropertyChanged("State");
            }
        }

        /// <summary>
        /// Compares the tail of bytes with delimiter, walking backwards from the last byte. For
        /// example, bytes ending 0x0D 0x0A with delimiter {0x0D, 0x0A} give true. An empty
        /// delimiter always matches.
        /// </summary>
        public bool CheckForDelimiter(List<byte> bytes, byte[] delimiter)
        {
            if (bytes.Count < delimiter.Length)
            {
                return false;
            }

            int index = bytes.Count - 1;
            for (int i = delimiter.Length - 1; i >= 0; i--)
            {
                if (bytes[index] != delimiter[i])
                {
                    return false;
                }
                index--;
            }

            return true;
        }
    }
}
