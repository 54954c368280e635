/*
 * Describes a window backplane variant: its name, its ID and a limit for each window tier. The
 * total window count is the sum of the three limits, and a rule maps a window position to a
 * quality value.
 */
namespace ObsaLix.Core.Model.WindowBackPlanes
{
    public class WindowBackPlaneVariant
    {
        public string Name
        {
            get;
            set;
        }

        public int ID
        {
            get;
            set;
        } = -1;

        public int MaxEHQWindows
        {
            get;
            set;
        }

        public int MaxHQWindows
        {
            get;
            set;
        }

        public int MaxPreviewWindows
        {
            get;
            set;
        } = 16;

        public int MaxWindows
        {
            get
            {
                return MaxEHQWindows + MaxHQWindows + MaxPreviewWindows;
            }
        }

        /// <summary>
        /// Positions up to MaxEHQWindows give 2048, the next MaxHQWindows positions give 1024, and
        /// the rest give 0. For example, with 2 EHQ and 4 HQ, position 3 gives 1024 and position 7
        /// gives 0.
        /// </summary>
        public virtual int WindowQualityByRule(int i)
        {
            if (i <= MaxEHQWindows)
            {
                return 2048;
            }

            if (i <= MaxEHQWindows + MaxHQWindows)
            {
                return 1024;
            }

            return 0;
        }
    }
}
