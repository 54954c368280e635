/*
 * Items report whether cutting is allowed and supply the text to cut.
 */
namespace ObsaLix.Core.Behaviors
{
    public interface IClipboardItemCutable
    {
        bool CanCutToClipboard { get; set; }
        string CutToClipboardText();
    }
}
