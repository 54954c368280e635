/*
 * Items report whether copying is allowed and supply the text to copy.
 */
namespace ObsaLix.Core.Behaviors
{
    public interface IClipboardItemCopyable
    {
        bool CanCopyToClipboard { get; set; }
        string CopyToClipboardText();
    }
}
