/*
 * Reports the outcome of a certificate install: one success value, one general failure and ten
 * specific failure causes.
 */
namespace ObsaLix.Core.Services
{
    public enum UserCertificateInstallResult
	{
		Success,
		Failed,
		FailedTimeout,
		FailedInvalidPrivateKey,
		FailedInvalidUserCertificate,
		FailedPKCS12Password,
		FailedFileNotFound,
		FailedFileCorrupt,
		FailedDirectoryMissing,
		FailedWriteError,
		FailedDecryptProblem,
		FailedNoEncryptionKey
	}
}
