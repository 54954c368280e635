// Stand-in for the video-wall processor (the device): its TFTP service and the user-certificate install. Not the
// real device. StartFTP opens a TFTP write receiver (RFC 1350, octet, with the blksize option of RFC 2348) on
// 127.0.0.1:69, the port the client sends to (binding it needs the rights for a port below 1024); StopFTP closes it.
// UpdateCert() installs the received "ucpEnc.dat": AES-256-CBC under the SHA-256 of TransferPassword, the IV first,
// holding the certificate as PEM; it answers with the SECURITY event USERCERT_UPDATE_COMPLETE. DeleteCert() removes it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace DeviceStandIn
{
    public partial class StandInDevice
    {
        private const int TftpPort = 69;
        private const string UserCert = "System.Security.Certificates.User";
        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
        private UdpClient _tftp;

        private List<string> StartTftp(string cmd)
        {
            if (_tftp == null)
            {
                try { _tftp = new UdpClient(new IPEndPoint(IPAddress.Loopback, TftpPort)); }
                catch (SocketException ex) { return Fail(cmd, -150, "TFTP service cannot start: " + ex.Message); }
                _ = ReceiveWritesAsync(_tftp);
            }
            return Done(cmd);
        }

        private List<string> StopTftp(string cmd)
        {
            _tftp?.Dispose();
            _tftp = null;
            return Done(cmd);
        }

        /// <summary>Each write request is answered from a port of its own, which then takes the file's blocks.</summary>
        private async Task ReceiveWritesAsync(UdpClient server)
        {
            while (true)
            {
                UdpReceiveResult request;
                try { request = await server.ReceiveAsync(); }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException) { return; }
                var fields = Encoding.ASCII.GetString(request.Buffer, 2, request.Buffer.Length - 2).Split('\0');
                if (request.Buffer[1] != 2 || fields.Length < 2) continue;
                var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (var i = 2; i + 1 < fields.Length; i += 2) options[fields[i]] = fields[i + 1];
                _ = Task.Run(() => ReceiveFile(request.RemoteEndPoint, fields[0], options));
            }
        }

        private void ReceiveFile(IPEndPoint client, string name, Dictionary<string, string> options)
        {
            using (var transfer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                transfer.Client.ReceiveTimeout = 5000;
                var blockSize = options.TryGetValue("blksize", out var size) ? int.Parse(size) : 512;
                var first = options.ContainsKey("blksize")
                    ? new byte[] { 0, 6 }.Concat(Encoding.ASCII.GetBytes("blksize\0" + size + "\0")).ToArray()
                    : new byte[] { 0, 4, 0, 0 };
                transfer.Send(first, first.Length, client);
                var file = new MemoryStream();
                var expected = 1;
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data;
                    try { data = transfer.Receive(ref from); }
                    catch (SocketException) { return; }
                    if (data.Length < 4 || data[1] != 3) continue;
                    var block = data[2] << 8 | data[3];
                    if (block == (ushort)expected)
                    {
                        file.Write(data, 4, data.Length - 4);
                        expected++;
                    }
                    transfer.Send(new byte[] { 0, 4, data[2], data[3] }, 4, from);
                    if (block == (ushort)(expected - 1) && data.Length - 4 < blockSize) break;
                }
                lock (_gate) _files[name] = file.ToArray();
            }
        }

        private List<string> UpdateUserCertificate(string cmd, List<(string, string)> events)
        {
            string result;
            if (!_files.TryGetValue("ucpEnc.dat", out var package))
                result = "FAIL,FILENOTFOUND";
            else
            {
                _files.Remove("ucpEnc.dat");
                try
                {
                    string pem;
                    using (var aes = Aes.Create())
                    {
                        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(Unquote(Get(UserCert + ".TransferPassword"))));
                        pem = Encoding.UTF8.GetString(aes.DecryptCbc(package.AsSpan(16), package.AsSpan(0, 16)));
                    }
                    using (var certificate = X509Certificate2.CreateFromPem(pem))
                        SetUserCertificate(certificate.GetNameInfo(X509NameType.SimpleName, false),
                            certificate.NotBefore.ToString("yyyy-MM-dd"), certificate.NotAfter.ToString("yyyy-MM-dd"));
                    result = "OK,UPDATE_COMPLETE";
                }
                catch (CryptographicException)
                {
                    result = "FAIL,DECRYPTPROBLEM";
                }
            }
            events.Add(("SECURITY", "USERCERT_UPDATE_COMPLETE," + result));
            return Done(cmd);
        }

        /// <summary>The installed user certificate's details, kept across restarts; a removal empties them.</summary>
        private void SetUserCertificate(string name, string startDate, string expiryDate)
        {
            foreach (var tree in new[] { _live, _saved })
            {
                SetPath(tree, UserCert + ".Name", name);
                SetPath(tree, UserCert + ".StartDate", startDate);
                SetPath(tree, UserCert + ".ExpiryDate", expiryDate);
            }
        }
    }
}
