/*
 * Certificate update outcomes; NOT_SET is 0 and the rest follow, UPDATE_COMPLETE as 1 up to
 * DECRYPTPROBLEM as 7.
 */
namespace ObsaLix.Core.Devices.Events
{
    public enum UserCertUpdateStatusResult
    {
        NOT_SET = 0,
        UPDATE_COMPLETE,
        CERTIFICATE_INVALID,
        FILENOTFOUND,
        FILECORRUPTED,
        DIRECTORYMISSING,
        WRITEERROR,
        DECRYPTPROBLEM
    }
}
