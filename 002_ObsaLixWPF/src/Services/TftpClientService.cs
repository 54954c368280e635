/*
 * Uploads a local file or a byte array to the current device over TFTP. The device manager's TFTP
 * service is started before each upload and stopped in a finally block, whether or not the upload
 * succeeds. Both overloads pass into UploadStream, which runs the blocking client upload on a task
 * against port 69 at the address parsed from the device's connection name. Every upload shares one
 * settings object: 512-byte blocks, 2 retries and a progress callback every 600 ms.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using CodePlex.JPMikkers.TFTP.Client;
using static CodePlex.JPMikkers.TFTP.Client.TFTPClient;

namespace ObsaLix.WPF.Services
{
    public class TftpClientService : ITftpClientService
    {
        public const int DefaultBlockSize = 512;
        public const int DefaultRetries = 2;
        private const int TftpPort = 69;
        private IMvxMessenger _messenger;
        private IDeviceManagerService _deviceManagerService;

        /// <summary>
        /// Built once in the constructor and reused for every upload.
        /// </summary>
        private Settings TftpClientSettings { get; set; }

        private readonly TimeSpan DefaultProgressInterval = TimeSpan.FromMilliseconds(600);

        public TftpClientService(IMvxMessenger messenger, IDeviceManagerService deviceManagerService)
        {
            _messenger = messenger;
            _deviceManagerService = deviceManagerService;
            TftpClientSettings = new Settings
            {
                BlockSize = DefaultBlockSize,
                Retries = DefaultRetries,
                OnProgress = OnProgress,
                ProgressInterval = DefaultProgressInterval
            };
        }

        public async Task SendFileToDevice(string filePath)
        {
            try
            {
                await _deviceManagerService.StartTftpServiceAsync();
                // Opening the file happens inside the try, so a missing or unreadable path is
                // passed on like any other failure. The TFTP service is still stopped.
                using (var s = File.OpenRead(filePath))
                {
                    // Only the file's name is sent as the remote name, so "C:\fw\img.bin" arrives
                    // as "img.bin".
                    FileInfo fileInfo = new FileInfo(filePath);
                    await UploadStream(s, fileInfo.Name);
                }
            }
            finally
            {
                await _deviceManagerService.StopTftpServiceAsync();
            }
        }

        /// <summary>
        /// Here remoteFilename is sent exactly as given.
        /// </summary>
        public async Task SendFileToDevice(byte[] dataToSend, string remoteFilename)
        {
            try
            {
                await _deviceManagerService.StartTftpServiceAsync();
                using (var ms = new MemoryStream(dataToSend))
                {
                    await UploadStream(ms, remoteFilename);
                }
            }
            finally
            {
                await _deviceManagerService.StopTftpServiceAsync();
            }
        }

        private async Task UploadStream(Stream s, string remoteFileName)
        {
            // UploadStream owns the stream and disposes it once the upload ends or throws.
            using (s)
            {
                // Upload blocks, so it runs on a separate task to keep the awaiting caller free.
                await Task.Factory.StartNew(() =>
                {
                    // The target address comes from parsing the device connection's Name at upload
                    // time, so it follows whichever device DeviceContext currently holds.
                    Upload(
                        new System.Net.IPEndPoint(
                            new System.Net.IPAddress(
                                IPAddressHolder.Parse(_deviceManagerService.DeviceContext.Device.Connection.Name).GetAddressBytes()),
                            TftpPort),
                        s,
                        remoteFileName,
                        TftpClientSettings);
                });
            }
        }

        /// <summary>
        /// Progress reports arrive every ProgressInterval and are discarded.
        /// </summary>
        private void OnProgress(object sender, ProgressEventArgs e)
        {
        }

    }
}
