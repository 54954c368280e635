/*
 * Shows a path in a single TextBlock, shortening its middle with "..." until it fits the width
 * offered. Changing Path invalidates measure; MeasureOverride then calls TrimToFit, which tries
 * shorter candidates, measuring each with MeasureString using this control's font and DPI, and the
 * winner becomes both the shown text and the desired size.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ObsaLix.WPF.Controls
{
    public class PathBlock : UserControl
    {
        public string Path
        {
            get { return (string)GetValue(PathProperty); }
            set { SetValue(PathProperty, value); }
        }

        /// <summary>
        /// The default is an empty string; each change only invalidates measure, so the trimmed
        /// text is recomputed on the next layout pass.
        /// </summary>
        public static readonly DependencyProperty PathProperty =
            DependencyProperty.Register("Path",
                typeof(string),
                typeof(PathBlock),
                new UIPropertyMetadata("", OnPathChanged));

        private static void OnPathChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            (o as PathBlock).InvalidateMeasure();
        }

        public PathBlock()
            : base()
        {
            _textBlock = new TextBlock();
            AddChild(_textBlock);
        }

        /// <summary>
        /// The base call measures the TextBlock; its size is discarded, and the measured size of
        /// the trimmed string becomes the desired size.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            base.MeasureOverride(constraint);

            var result = TrimToFit(Path, constraint);

            _textBlock.Text = result.Item1;
            return result.Item2;
        }

        private Tuple<string, Size> TrimToFit(string path, Size constraint)
        {
            if (path == null)
            {
                path = "";
            }

            // A path narrower than the available width is shown unchanged; a null path is treated
            // as empty.
            var r = MeasureString(path);
            if (r.Width < constraint.Width)
            {
                return new Tuple<string, Size>(path, r);
            }

            bool removeFileExt = false;
            string root;
            string dir;
            string file;
            string ext;

            // Splits e.g. "/a/b/c.txt" into root "/a", dir "/b", file "c" and ext ".txt"; with no
            // '/' after the first character, Substring throws and the path is returned untrimmed.
            try
            {
                file = System.IO.Path.GetFileNameWithoutExtension(path);
                ext = System.IO.Path.GetExtension(path);
                int firstSegment = path.IndexOf('/', 1);
                root = path.Substring(0, firstSegment);
                dir = System.IO.Path.GetDirectoryName(path).Replace('\\', '/').Substring(firstSegment);
            }
            catch (Exception)
            {
                return new Tuple<string, Size>(path, r);
            }

            // Each pass builds root + dir + ".../" + file + ext and, while too wide, drops the
            // last character of dir, then of file; once dir is empty, ".." goes before the
            // extension, and "..." marks a cut file with no extension.
            do
            {
                path = string.Format("{0}{1}.../{2}{3}{4}{5}",
                    root,
                    dir,
                    file,
                    (dir.Length == 0 && !string.IsNullOrEmpty(ext)) ? ".." : "",
                    ext,
                    (removeFileExt && string.IsNullOrEmpty(ext)) ? "..." : ""
                    );

                r = MeasureString(path);

                if (r.Width > constraint.Width)
                {
                    if (dir.Length > 0)
                    {
                        dir = dir.Substring(0, dir.Length - 1);
                    }
                    else
                    {
                        file = file.Substring(0, file.Length - 1);
                        removeFileExt = true;
                    }
                }
                else
                {
                    break;
                }

                // Once file is used up, only root plus ".../" is shown, even if that still does
                // not fit.
                if (file.Length == 0)
                {
                    path = root + ".../" + file;
                    r = MeasureString(path);
                    break;
                }
            }
            while (true);

            return new Tuple<string, Size>(path, r);
        }

        private Size MeasureString(string value)
        {
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            var dpiScale = VisualTreeHelper.GetDpi(this).PixelsPerDip;
            var formattedText = new FormattedText(value,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                typeface,
                FontSize,
                Foreground,
                dpiScale);

            return new Size(formattedText.Width, formattedText.Height);
        }

        private readonly TextBlock _textBlock;
    }


}
