// Stands in for CodePlex.JPMikkers.TFTP.Client (TFTPClient.Upload with its Settings, and ProgressEventArgs):
// a TFTP write (RFC 1350, octet mode, with the blksize option of RFC 2348) over UDP.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace CodePlex.JPMikkers.TFTP.Client
{
    public class ProgressEventArgs : EventArgs
    {
    }

    public class TFTPClient
    {
        public class Settings
        {
            public int BlockSize { get; set; } = 512;
            public int Retries { get; set; } = 5;
            public EventHandler<ProgressEventArgs> OnProgress { get; set; }
            public TimeSpan ProgressInterval { get; set; } = TimeSpan.FromSeconds(1);
        }

        private const int ResponseTimeout = 2000;

        /// <summary>
        /// Sends the stream to the server as remoteFile. Each packet is sent again, up to Retries
        /// times, until the server acknowledges it. A TFTP error or silence throws IOException.
        /// </summary>
        public static void Upload(IPEndPoint endPoint, Stream stream, string remoteFile, Settings settings)
        {
            using (var udp = new UdpClient(endPoint.AddressFamily))
            {
                udp.Client.ReceiveTimeout = ResponseTimeout;
                var request = new MemoryStream();
                request.Write(new byte[] { 0, 2 }, 0, 2);
                WriteText(request, remoteFile);
                WriteText(request, "octet");
                var blockSize = 512;
                if (settings.BlockSize != 512)
                {
                    WriteText(request, "blksize");
                    WriteText(request, settings.BlockSize.ToString());
                }

                // The first answer comes from the port the server uses for the rest of the transfer.
                var server = endPoint;
                var reply = Exchange(udp, ref server, request.ToArray(), 0, settings.Retries, true);
                if (reply[1] == 6)
                    blockSize = settings.BlockSize;

                var buffer = new byte[blockSize];
                var block = 0;
                var lastProgress = DateTime.UtcNow;
                int read;
                do
                {
                    read = ReadBlock(stream, buffer);
                    block++;
                    var data = new byte[4 + read];
                    data[1] = 3;
                    data[2] = (byte)(block >> 8);
                    data[3] = (byte)block;
                    Buffer.BlockCopy(buffer, 0, data, 4, read);
                    Exchange(udp, ref server, data, (ushort)block, settings.Retries, false);
                    if (DateTime.UtcNow - lastProgress >= settings.ProgressInterval)
                    {
                        lastProgress = DateTime.UtcNow;
                        settings.OnProgress?.Invoke(null, new ProgressEventArgs());
                    }
                } while (read == blockSize);
            }
        }

        /// <summary>
        /// Sends a packet and waits for the ACK of the block (or, for the request, an OACK).
        /// </summary>
        private static byte[] Exchange(UdpClient udp, ref IPEndPoint server, byte[] packet, ushort block, int retries, bool isRequest)
        {
            for (var attempt = 0; attempt <= retries; attempt++)
            {
                udp.Send(packet, packet.Length, server);
                var deadline = DateTime.UtcNow.AddMilliseconds(ResponseTimeout);
                while (DateTime.UtcNow < deadline)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] reply;
                    try { reply = udp.Receive(ref from); }
                    catch (SocketException) { break; }
                    if (!from.Address.Equals(server.Address) || (!isRequest && from.Port != server.Port) || reply.Length < 4)
                        continue;
                    if (reply[1] == 5)
                        throw new IOException("TFTP error " + (reply[2] << 8 | reply[3]) + ": " + Encoding.ASCII.GetString(reply, 4, reply.Length - 4).TrimEnd('\0'));
                    if ((reply[1] == 4 && (reply[2] << 8 | reply[3]) == block) || (isRequest && reply[1] == 6))
                    {
                        server = from;
                        return reply;
                    }
                }
            }
            throw new IOException("TFTP: no answer from " + server);
        }

        private static void WriteText(Stream s, string text)
        {
            var bytes = Encoding.ASCII.GetBytes(text + "\0");
            s.Write(bytes, 0, bytes.Length);
        }

        private static int ReadBlock(Stream stream, byte[] buffer)
        {
            int total = 0, n;
            while (total < buffer.Length && (n = stream.Read(buffer, total, buffer.Length - total)) > 0)
                total += n;
            return total;
        }
    }
}
