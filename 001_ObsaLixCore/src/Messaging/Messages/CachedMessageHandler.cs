/*
 * Stores device replies on disk and replays them, one XML file per command text, under a folder
 * named after the firmware version. TrySave writes the reply lines of a successful message that
 * has no errors and signs them with a checksum. TryLoad checks that checksum and feeds each stored
 * line back through the message processor, so the message fills itself just as it would from the
 * live connection. Any failure in either direction is swallowed and reported as false.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Messaging.Errors;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Stores.IO;
using MvvmCross.Platform.IoC;

namespace ObsaLix.Core.Messaging.Messages
{
    public class CachedMessageHandler
    {
        [MvxInject]
        public IFileStore FileStore { get; set; }

        public IMessageProcessor MessageProcessor { get; set; }

        public bool TryLoad(IMessage message)
        {
            try
            {
                // The file name is the exact command text plus ".xml", so the same command under
                // the same firmware always maps to one file; FirmwareVersion is "NotSet" until it
                // is assigned.
                var cachedFilePath = GetCachedFilePath(FirmwareVersion, message.CommandTextToSend);
                using (Stream readStream = FileStore.OpenFileRead(cachedFilePath))
                {
                    var serializer = ObjectCreator.Create<CORIOmasterSerializer>();
                    var xRoot = XDocument.Load(readStream).Root;
                    // A file whose checksum fails is handled like a missing file: the throw
                    // reaches the catch and TryLoad returns false.
                    if (serializer.VerifySignedXmlChecksum(xRoot) == false) throw new InvalidOperationException("Invalid Checksum");
                    // This is set before the replay, so the console marks the replayed lines with
                    // "c".
                    message.IsFromCache = true;                   
                    foreach (var xchild in xRoot.Elements())
                    {
                        this.MessageProcessor.ProcessLine(xchild.Value);
                    }
                }
                message.Completed(ResponseCode.Success);
                return true;
            }
            catch
            {
                // Undoes a partial replay, so the caller can still send the command live and start
                // with an empty response.
                message.IsFromCache = false;
                message.Response.Clear();
            }
            return false;
        }

        public bool TrySave(IMessage message)
        {
            // Failed replies and replies that carry errors are never written, so an error reply is
            // never replayed later.
            if (message.ResponseCode != ResponseCode.Success || message.Errors.Any())
            {
                return false;
            }
            try
            {
                var cachedFilePath = GetCachedFilePath(FirmwareVersion, message.CommandTextToSend);
                using (Stream writeStream = FileStore.OpenFileWrite(cachedFilePath, true))
                {
                    var serializer = ObjectCreator.Create<CORIOmasterSerializer>();
                    var xDoc = new XDocument();
                    var xCachedMessage = new XElement("CachedMessage", new XAttribute("FirmwareVersion", FirmwareVersion));
                    xDoc.Add(xCachedMessage);
                    foreach (string line in message.Response)
                    {
                        var xOneElement = new XElement("Line", line);
                        xCachedMessage.Add(xOneElement);
                    }
                    serializer.SignXmlWithChecksum(null, xCachedMessage, CancellationToken.None);
                    xDoc.Save(writeStream);
                }
                return true;
            }
            catch
            {
                
            }
            return false;
        }

        private string GetCachedFilePath(string firmwareVersion, string command)
        {
            // The layout is Cache\<firmware>\<command>.xml inside the documents directory.
            var path = FileStore.GetOrCreateDirectoryInMyDocuments("Cache\\" + firmwareVersion);
            return FileStore.PathCombine(path, command + ".xml");
        }

        public string FirmwareVersion { get; set; } = "NotSet";
    }
}
