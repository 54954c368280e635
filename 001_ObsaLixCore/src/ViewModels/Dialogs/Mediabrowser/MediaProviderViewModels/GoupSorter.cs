/*
 * Compares two objects as strings for the non-generic IComparer, casting each with 'as' and
 * returning the first string's CompareTo result.
 */
using System.Collections;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class GoupSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            string first = x as string;
            string second = y as string;
            return first.CompareTo(second);
        }
    }
}
