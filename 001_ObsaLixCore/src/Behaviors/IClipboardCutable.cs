/*
 * Declares a contract for objects that can cut their content to the clipboard.
 */
namespace ObsaLix.Core.Behaviors
{
    public interface IClipboardCutable
    {
        void CutToClipboard();
    }
}
