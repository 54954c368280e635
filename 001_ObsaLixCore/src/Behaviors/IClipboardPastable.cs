/*
 * Objects paste clipboard content asynchronously and return a task to await.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Behaviors
{
    public interface IClipboardPastable
    {
        Task PasteFromClipboardAsync();
    }
}
