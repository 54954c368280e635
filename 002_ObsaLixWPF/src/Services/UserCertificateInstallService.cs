/*
 * Installs a user certificate from a PKCS#12 file onto a device. It validates the package,
 * encrypts it with a key fetched from the device, uploads it over TFTP as "ucpEnc.dat", asks the
 * device to apply it, and waits for an UpdateComplete message. The messenger handler and
 * InstallAsync share _updateStatus, _updateStatusResult and the _sending semaphore: the handler
 * stores the status and releases the semaphore that InstallAsync awaits. Outcomes come back as
 * UserCertificateInstallResult values, and most exceptions become a failure value rather than
 * propagating.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Services;
using ObsaLix.Security;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ObsaLix.WPF.Services
{
    public class UserCertificateInstallService : IUserCertificateInstallService
    {
        private IDeviceManagerService _deviceManagerService;
        private ITftpClientService _tftpClientService;
        private IMvxMessenger _messenger;
        /// <summary>
        /// The token is kept in a field so the subscription stays alive for as long as the service
        /// exists.
        /// </summary>
        private MvxSubscriptionToken _userCertUpdateStatusChanged;
        /// <summary>
        /// The count starts at zero, so WaitAsync blocks until the handler calls Release.
        /// </summary>
        private AsyncSemaphore _sending = new AsyncSemaphore(0);
        private AsyncKeepAlive _sendingTimeoutKeepAlive;
        private UserCertUpdateStatus _updateStatus;
        private UserCertUpdateStatusResult _updateStatusResult;


        public UserCertificateInstallService(IDeviceManagerService deviceManagerService, ITftpClientService tftpClientService, IMvxMessenger messenger)
        {
            _deviceManagerService = deviceManagerService;
            _tftpClientService = tftpClientService;
            _messenger = messenger;
            _userCertUpdateStatusChanged = _messenger?.Subscribe<UserCertUpdateStatusMessage>(OnUserCertUpdateStatusChanged);
        }

        private void OnUserCertUpdateStatusChanged(UserCertUpdateStatusMessage obj)
        {
            // Other operations are ignored. Only the completion message wakes a waiting install.
            if (obj.Operation == UserCertUpdateOperation.UpdateComplete)
            {
                _updateStatus = obj.Status;
                _updateStatusResult = obj.StatusResult;
                // Release comes after the fields are stored, so the woken InstallAsync reads this
                // message's status.
                _sending.Release();
            }
        }

        public Dictionary<string, string> GetPkcs12CertificateAttributes(string pkcs12FilePath, string Pkcs12password)
        {
            Dictionary<string, string> certAttributes = new Dictionary<string, string>();

            Pkcs12Package pkcs12 = new Pkcs12Package(pkcs12FilePath, Pkcs12password);

            certAttributes["CN"] = pkcs12.UserCertificateCN;
            certAttributes["StartDate"] = pkcs12.UserCertificateStartDate;
            certAttributes["ExpiryDate"] = pkcs12.UserCertificateExpiryDate;
            // Stored as text, "True" or "False".
            certAttributes["HasCA"] = pkcs12.HasCaCertificate.ToString();

            return certAttributes;

        }

        public async Task<UserCertificateInstallResult> InstallAsync(string pkcs12FilePath, string Pkcs12password, string keyPassword)
        {
            // This check is outside the try, so the ArgumentException reaches the caller instead
            // of becoming a result value.
            if (string.IsNullOrEmpty(pkcs12FilePath)) { throw new ArgumentException($"Cannot be null or empty", nameof(pkcs12FilePath)); }

            try
            {

                // The status is reset before the install starts, so values left by an earlier
                // install are not read as this one's outcome.
                _updateStatus = UserCertUpdateStatus.InProgress;
                _updateStatusResult = UserCertUpdateStatusResult.NOT_SET;

                Pkcs12Package pkcs12 = new Pkcs12Package(pkcs12FilePath, Pkcs12password);
                // The package is built before the validity checks. Exceptions thrown while reading
                // it are mapped by the catch blocks below.
                UserCertificatePackage ucp = new UserCertificatePackage(pkcs12, keyPassword);

                if (!pkcs12.IsPrivateKeyValid)
                {
                    return UserCertificateInstallResult.FailedInvalidPrivateKey;
                }

                if (!pkcs12.IsUserCertificateValid)
                {
                    return UserCertificateInstallResult.FailedInvalidUserCertificate;
                }

                string device_key = await _deviceManagerService.GetEncrpytionKey();
                // Without a device key, nothing is encrypted or sent.
                if (string.IsNullOrEmpty(device_key))  { return UserCertificateInstallResult.FailedNoEncryptionKey; }
                byte[] encryptedUcp = ucp.GetEncryptedUserCertificatePackage(device_key);

                await _tftpClientService.SendFileToDevice(encryptedUcp, "ucpEnc.dat");

                // The file is uploaded before the device is told to update. The device then
                // reports completion through the messenger.
                await _deviceManagerService.UpdateUserCertificateAsync();

                _sendingTimeoutKeepAlive = new AsyncKeepAlive(10000);

                var requestWaitForCompletion = _sending.WaitAsync();
                // The semaphore wait is raced against the keep-alive's WaitAsync. If the
                // keep-alive finishes first, the result is FailedTimeout.
                if (await Task.WhenAny(requestWaitForCompletion, _sendingTimeoutKeepAlive.WaitAsync()) == requestWaitForCompletion)
                {
                    if (_updateStatus == UserCertUpdateStatus.OK)
                    {
                        return UserCertificateInstallResult.Success;
                    }
                    else
                    {
                        // A status other than OK is mapped by its result code. UPDATE_COMPLETE,
                        // NOT_SET and any unlisted code fall through to the final Failed.
                        switch (_updateStatusResult)
                        {
                            case UserCertUpdateStatusResult.UPDATE_COMPLETE:
                            case UserCertUpdateStatusResult.NOT_SET:
                                break;

                            case UserCertUpdateStatusResult.CERTIFICATE_INVALID:
                                return UserCertificateInstallResult.FailedInvalidUserCertificate;

                            case UserCertUpdateStatusResult.DECRYPTPROBLEM:
                                return UserCertificateInstallResult.FailedDecryptProblem;

                            case UserCertUpdateStatusResult.FILECORRUPTED:
                                return UserCertificateInstallResult.FailedFileCorrupt;

                            case UserCertUpdateStatusResult.FILENOTFOUND:
                                return UserCertificateInstallResult.FailedFileNotFound;

                            case UserCertUpdateStatusResult.DIRECTORYMISSING:
                                return UserCertificateInstallResult.FailedDirectoryMissing;

                            case UserCertUpdateStatusResult.WRITEERROR:
                                return UserCertificateInstallResult.FailedWriteError;
                        }
                    }
                }
                else
                {
                    return UserCertificateInstallResult.FailedTimeout;
                }
            }
            catch (TimeoutException)
            {
                return UserCertificateInstallResult.FailedTimeout;
            }
            catch (IOException ioex)
            {
                // Only this message text gives FailedPKCS12Password. Any other IOException falls
                // through to Failed.
                if (ioex.Message.Contains("wrong password or corrupted file"))
                {
                    return UserCertificateInstallResult.FailedPKCS12Password;
                }
            }
            catch (PrivateKeyException)
            {
                return UserCertificateInstallResult.FailedInvalidPrivateKey;
            }
            catch (Exception) { }

            // Reached by any unmatched status code and by every exception that was swallowed.
            return UserCertificateInstallResult.Failed;
        }
    }
}
