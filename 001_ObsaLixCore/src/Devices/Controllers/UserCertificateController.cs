/*
 * Keeps a device's certificate settings in step with its configuration model by sending read and
 * command messages through the message processor and awaiting each response. A pull reads the
 * current certificate and then the user certificate, wraps each response in a named XML element
 * and deserialises it into the existing settings objects. A push writes back only the user
 * certificate settings. Other operations update or delete the user certificate, read the transfer
 * password, start or stop the file transfer service, and write time and NTP settings with
 * converter callbacks on the CurrentTime attribute.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Messaging.Errors;
using ObsaLix.Core.Messaging.Messages;
using System.ComponentModel;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public class UserCertificateController : PushPullController, IUserCertificateController
    {
        #region Public Properties

        /// <summary>
        /// This overrides PullOrder with a value of 200.
        /// </summary>
        /// <value>The pull order.</value>
        public override int PullOrder
        {
            get { return 200; }
        }

        /// <summary>
        /// This overrides PushOrder with a value of 200.
        /// </summary>
        /// <value>The push order.</value>
        public override int PushOrder
        {
            get { return 200; }
        }

        #endregion Public Properties

        #region Protected Methods

        protected async override Task OnPullAsync()
        {
            // The reads run one after the other, so the user certificate request is sent only
            // after the current certificate settings have been deserialised.
            await GetCurrentCertificateSettingsAsync();
            await GetUserCertificateSettingsAsync();
        }

        protected override Task OnPushAsync()
        {
            // Only the user certificate settings are written; the current certificate settings
            // filled by a pull are never pushed back.
            return Device.PutObject(Device.Configuration.CertificateSettings.UserCertificateSettings);
        }

        public async Task GetCurrentCertificateSettingsAsync()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new ReadMessage()
            {
                CommandText = "System.Security.Certificates.Current"
            }, true);

            var xml = Device.MakeXElement("CurrentCertificate", result);
            // This is done to preserve tree structure
            Device.Configuration.CertificateSettings.CurrentCertificateSettings.Deserialise(xml, Device,
                Device.Configuration);
        }

        public async Task GetUserCertificateSettingsAsync()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new ReadMessage()
            {
                CommandText = "System.Security.Certificates.User"
            }, true);

            var xml = Device.MakeXElement("UserCertificate", result);
            // This is done to preserve tree structure
            Device.Configuration.CertificateSettings.UserCertificateSettings.Deserialise(xml, Device,
                Device.Configuration);
        }

        public async Task UpdateUserCertificateAsync()
        {
            // Unlike the TFTP methods, the response here is not inspected for errors.
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = "System.Security.Certificates.User.UpdateCert()"
            }, true);
        }

        public async Task RemoveUserCertificateAsync()
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage()
            {
                CommandText = "System.Security.Certificates.User.DeleteCert()"
            }, true);
        }

        public async Task<string> GetEncrpytionKey()
        {
            var encryptionKey = string.Empty;
            // One name serves as both the command path suffix and the response key, giving
            // "System.Security.Certificates.User.TransferPassword" and a lookup of
            // "TransferPassword".
            const string strTransferPassword = "TransferPassword";

            var result = await MessageProcessor.SendWaitResponseAsync(new ReadMessage()
            {
                CommandText = $"System.Security.Certificates.User.{strTransferPassword}"
            }, true);

            // The boolean result of TryGetValue is ignored, so the caller gets whatever value the
            // call leaves in the out parameter, even when the key is absent.
            result.TryGetValue(strTransferPassword, out encryptionKey, true);
            return encryptionKey;
        }


        public async Task StartTftpServiceAsync()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new StartFTPMessage(),true);
            // When the response carries errors, only the first error's description goes into the
            // thrown exception, and any later errors are dropped.
            if (result.HasErrors)
                throw new FactoryResetFailedException(result.Errors.First().Description);
        }

        public async Task StopTftpServiceAsync()
        {
            var result = await MessageProcessor.SendWaitResponseAsync(new StopFTPMessage(), true);
            if (result.HasErrors)
                throw new FactoryResetFailedException(result.Errors.First().Description);
        }

        #endregion Protected Methods

        #region Private Methods

        public async Task PutAsync()
        {
            // When no real-time clock is present, neither the time settings nor the NTP settings
            // are written.
            if (Device.Configuration.TimeSettings.IsRtcPresent)
            {
                // The two callbacks pass each item through the quote converter, one with
                // ConvertFrom and one with ConvertTo, and the NTP settings are written only after
                // this call completes.
                await Device.PutObject(Device.Configuration.TimeSettings, xItem =>
                {
                    PreProcessTimeProperties(xItem);
                },
                xItem =>
                {
                    PostProcessTimeProperties(xItem);
                });

                await Device.PutObject(Device.Configuration.TimeSettings.NtpSettings);
            }
        }

        #endregion

        private static void PreProcessTimeProperties(XElement xIPStream)
        {
            // An element without a CurrentTime attribute is left unchanged, and the attribute
            // value is replaced in place.
            var currentTime = xIPStream.Attribute("CurrentTime");
            if (currentTime != null)
            {
                QuoteStringTypeConverter converter = new QuoteStringTypeConverter();
                currentTime.Value = (string)converter.ConvertFrom(currentTime.Value);
            }
        }

        private static void PostProcessTimeProperties(XElement xIPStream)
        {
            var currentTime = xIPStream.Attribute("CurrentTime");
            if (currentTime != null)
            {
                QuoteStringTypeConverter converter = new QuoteStringTypeConverter();
                currentTime.Value = (string)converter.ConvertTo(currentTime.Value);
            }
        }
    }
}
