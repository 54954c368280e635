/*
 * Declares a contract for objects that can copy themselves to the clipboard.
 */
namespace ObsaLix.Core.Behaviors
{
    public interface IClipboardCopyable
    {
        void CopyToClipboard();
    }
}
