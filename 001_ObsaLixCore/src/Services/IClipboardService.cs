/*
 * Reads and writes clipboard text and exposes read-only copy and cut identifiers.
 */
namespace ObsaLix.Core.Services
{
    public interface IClipboardService
    {
		string CopyID { get; }
		string CutID { get; }

		void SetText(string value);
        string GetText();
    }
}
