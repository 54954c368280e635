/*
 * Edits a window's label: its text, its position on a 3x3 alignment grid or in absolute mode, and
 * the formats the window supports. Create sets the Window, Start fills the font and alignment
 * lists, and the properties then read and write the window directly. The position is a single
 * integer, Window.LabelPosition, where 0 to 8 index the grid and 9 means absolute. Text validation
 * records its errors under the LabelText key.
 */
using System.Linq;
using System.Collections.Generic;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.ViewModels
{
    public class WindowLabelViewModel : BaseViewModel
    {
        public WindowLabelViewModel ()
        {
        }
        public void Create (Window window)
        {
            Window = window;
        }

        public Window Window {get; set;}
        public List<FontWithSizes> FontWithSizes {get; set;} = new List<FontWithSizes>();
        public List<LabelAlignment> LabelAlignments {get; set;} = new List<LabelAlignment>();

        public override void Start ()
        {
            // Fonts are grouped by Name into one entry holding all their sizes. For example, Arial
            // 12 and Arial 16 become one Arial entry with sizes 12 and 16.
            foreach (var g in ConfigurationService.Configuration.Resources.Fonts.GroupBy (item => item.Name)) {
                FontWithSizes f = new FontWithSizes (g.Key);
                foreach (var item in g) {
                    f.Sizes.Add (item.FontSize);
                }
                FontWithSizes.Add (f);
            }

            // The index is row * 3 + column, with rows Top, Middle and Bottom and columns Left,
            // Center and Right. For example, Center plus Bottom gives 2*3+1 = 7.
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Left, VerticalAlignment.Top, 0));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Center, VerticalAlignment.Top, 1));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Right, VerticalAlignment.Top, 2));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Left, VerticalAlignment.Middle, 3));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Center, VerticalAlignment.Middle, 4));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Right, VerticalAlignment.Middle, 5));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Left, VerticalAlignment.Bottom, 6));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Center, VerticalAlignment.Bottom, 7));
            LabelAlignments.Add (new LabelAlignment (HorizontalAlignment.Right, VerticalAlignment.Bottom, 8));

            base.Start ();
        }

        /// <summary>
        /// Holds a rejected value so that the next read of LabelText can return it to the view.
        /// </summary>
        string notValidLabelText = string.Empty;

        public string LabelText {
            get {
                // A rejected value is returned once and then cleared. The read after that clears
                // the LabelText error and returns the window's actual text.
                if (!string.IsNullOrEmpty(notValidLabelText))
                {
                    var result = notValidLabelText;
                    notValidLabelText = string.Empty;
                    return result;
                }

                RemoveError ("LabelText");
                return Window.LabelText;
            }
            set {
                // Invalid text never reaches the window; it is only held for one read.
                if (IsLabelTextValid(value))
                {
                    Window.LabelText = value;
                }
                else
                {
                    notValidLabelText = value;
                }
            }
        }

        public bool IsLabelTextValid (string value)
        {
            var valid = true;

            // Comparing with LabelText runs its getter, which consumes any held value or clears
            // the error. An unchanged value passes at once.
            if (value == LabelText) {
                return true;
            }

            if (!string.IsNullOrEmpty(value))
            {
                // Each UTF-16 char is compared with 255, so é (233) passes and € (8364) fails.
                if (value.ToCharArray().Any(c => c > 255))
                {
                    AddError("Must be using the first 256 characters of Unicode, see help.", "LabelText");
                    valid = false;
                }
            }

            // Both checks run, so a long text that also has a wide character gets both errors.
            // Null or empty text passes both checks.
            if (!string.IsNullOrEmpty(value) && value.Length > 20) {
                AddError ("Must be no more than 20 characters.", "LabelText");
                valid = false;
            }

            if (valid) {
                RemoveError ("LabelText");
            }

            return valid;
        }

        public PositionMode PositionMode {
            get {
                // Any value other than 9 counts as alignment mode.
                return (Window.LabelPosition == 9) ?
                    PositionMode.Absolute :
                    PositionMode.Alignment;
            }
            set {
                // Switching to Alignment writes 0, which is Left/Top. The alignment properties are
                // raised because their getters derive from LabelPosition.
                Window.LabelPosition = (value == PositionMode.Absolute) ?
                    9 :
                    0;
                RaisePropertyChanged ("PositionMode");
                RaisePropertyChanged ("VerticalAlignment");
                RaisePropertyChanged ("HorizontalAlignment");
            }
        }

        public HorizontalAlignment HorizontalAlignment {
            get {
                // Falls back to Left when LabelPosition matches no grid entry, as in absolute
                // mode; the vertical getter falls back to Top in the same way.
                var value = GetLablePosition ();
                return (value == null) ? HorizontalAlignment.Left : value.HorizontalAlignment;
            }
            set {
                // The new horizontal value is combined with the current vertical one. In absolute
                // mode the vertical value is Top, so choosing Center writes 1 and leaves absolute
                // mode.
                SetLablePostion (value, VerticalAlignment);
                RaisePropertyChanged ("HorizontalAlignment");
            }
        }

        public VerticalAlignment VerticalAlignment {
            get {
                var value = GetLablePosition ();
                return (value == null) ? VerticalAlignment.Top : value.VerticalAlignment;
            }
            set {
                SetLablePostion (HorizontalAlignment, value);
                RaisePropertyChanged ("VerticalAlignment");
            }
        }

        void SetLablePostion (HorizontalAlignment hvalue, VerticalAlignment vvalue)
        {
            // If no entry matches, for example before Start fills LabelAlignments, LabelPosition
            // is left unchanged.
            var index = LabelAlignments.FirstOrDefault(i => i.HorizontalAlignment == hvalue && i.VerticalAlignment == vvalue)?.LabelPositioniIndex;
            if (index.HasValue)
            {
                Window.LabelPosition = index.Value;
            }
        }

        LabelAlignment GetLablePosition ()
        {
            return LabelAlignments.FirstOrDefault(i => i.LabelPositioniIndex == Window.LabelPosition);
        }

        /// <summary>
        /// Indexed by the integer value of each label format, so those values must lie between 0
        /// and 6.
        /// </summary>
        private string[] LabelFormatDesciption = new string[] { 
            "Window alias only", 
            "Label text only", 
            "Source alias only",
            "Window alias + Source alias", 
            "Label text + Source alias", 
            "Source alias + Window alias", 
            "Source alias + Label text"};

        /// <summary>
        /// Builds a new list of anonymous Type/Description pairs on each read, one for each format
        /// the window supports.
        /// </summary>
        public List<object> LabelFormats {
            get {
                var formats = new List<object> ();
                foreach (var item in Window.SupportedLabelFormats) {
                    formats.Add (new { Type = item, Description = LabelFormatDesciption [(int)item] });
                }
                return formats;
            }
        }
    }

    /// <summary>
    /// Pairs a horizontal and a vertical alignment with the index stored in Window.LabelPosition.
    /// </summary>
    public class LabelAlignment
    {
        public HorizontalAlignment HorizontalAlignment {get; set;}
        public VerticalAlignment VerticalAlignment {get; set;}
        public int LabelPositioniIndex {get;set;}

        public LabelAlignment (HorizontalAlignment hAlign, VerticalAlignment vAlign, int labelPosition)
        {
            HorizontalAlignment = hAlign;
            VerticalAlignment = vAlign;
            LabelPositioniIndex = labelPosition;
        }
    }
}
