/*
 * Certificate update stages numbered in order, Parse as 0 through UpdateFail as 4.
 */
namespace ObsaLix.Core.Devices.Events
{
    public enum UserCertUpdateOperation
    {
        Parse, Validation, Decrypted, UpdateComplete, UpdateFail
    }
}
