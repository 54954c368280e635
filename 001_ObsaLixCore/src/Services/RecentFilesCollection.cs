/*
 * Keeps a list of at most five recent configurations, newest first. Adding an entry removes any
 * equal one, re-sorts by last-used time and trims the oldest entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ObsaLix.Core.Services
{
    public class RecentFilesCollection : ObservableCollection<RecentConfiguration>
    {
        /// <summary>
        /// Hides the base Add, so only calls made through this type get the dedup, sort and cap;
        /// calls through ObservableCollection or an interface bypass them.
        /// </summary>
        public new void Add(RecentConfiguration item)
        {
            // Remove similar key
            if (this.Contains(item))
                this.Remove(item);

            // Add item to collection
            base.Add(item);

            // Sort items
            this.Sort();

            // Max collection
            if (this.Count > 5)
            {
                // After sorting, the last entry has the oldest LastUsedDateTime, so a sixth entry
                // pushes that one out.
                this.Remove(this.Last());
            }
        }

        /// <summary>
        /// Clear raises a Reset notification and each re-add raises its own Add, so listeners see
        /// several changes for one sort.
        /// </summary>
        public void Sort()
        {
            var sortedCollection = this.OrderByDescending(k => k.LastUsedDateTime).ToList();
            this.Clear();

            foreach (var item in sortedCollection)
                base.Add(item);
        }
    }
}
