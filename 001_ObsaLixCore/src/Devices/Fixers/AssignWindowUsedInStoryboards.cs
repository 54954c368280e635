using System;
using System.Linq;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.Fixers
{
    /// <summary>
    /// Adds to each canvas the unassigned windows that are used by the storyboards of that canvas,
    /// then sorts the canvas window list by window number.
    /// </summary>
    public class AssignWindowUsedInStoryboards
    {
        /// <summary>
        /// Adding a window only if it has no canvas keeps a window from being placed on two
        /// canvases.
        /// </summary>
        CORIOmaster _c;

        public AssignWindowUsedInStoryboards(CORIOmaster configuration)
        {
            _c = configuration;
        }

        public void Apply()
        {
            // all the windows that are used by storyboards of each canvas
            foreach (var canvaswithStoryboards in _c.Canvases)
            {
                // Windows already listed on the canvas are skipped, so running this twice adds
                // nothing new.
                foreach (var windowListed in _c.WindowsInStoryboardsUsedBy(canvaswithStoryboards))
                {
                    if (!canvaswithStoryboards.WindowList.Contains(windowListed) && windowListed.Canvas == ObsaLix.Core.Model.Canvas.NoCanvas)
                    {
                        canvaswithStoryboards.WindowList.Add(windowListed);
                    }
                }
                // sort by window number
                canvaswithStoryboards.WindowList.Sort(w => w.Number);
            }
        }
    }
}
