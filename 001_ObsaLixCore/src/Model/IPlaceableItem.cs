/*
 * Positions an item in three coordinate spaces: the editor, the physical wall with its bezels, and
 * the canvas. Editor and physical sizes are integers with separate bezel edges, while pixel sizes,
 * aspect ratio and canvas pixels per micron are doubles.
 */
namespace ObsaLix.Core.Model
{
    public interface IPlaceableItem
    {
        #region Editor

        int EditorTop { get; set; }

        int EditorLeft { get; set; }

        int EditorWidth { get; set; }

        int EditorHeight { get; set; }

        /// <summary>
        /// Get-only, unlike EditorWidth and EditorHeight, so callers cannot assign the
        /// bezel-inclusive sizes through this contract.
        /// </summary>
        int EditorWidthWithBezels { get; }

        int EditorHeightWithBezels { get; }

        double WallXPixelSize { get; set; }

        double WallYPixelSize { get; set; }

        /// <summary>
        /// The update argument defaults to true.
        /// </summary>
        void UpdateSizeValues(bool update = true);

        double AspectRatio { get; set; }

        void UpdatePixelMode();

        int BezelLeft { get; set; }

        int BezelTop { get; set; }

        int BezelRight { get; set; }

        int BezelBottom { get; set; }

        /// <summary>
        /// Snap distance and the X and Y pixel sizes are get-only, while the wall pixel sizes above
        /// are settable.
        /// </summary>
        int SnapDistance { get; }

        double XPixelSize { get; }

        double YPixelSize { get; }


        #endregion

        #region Physical Details

        int PhysicalCenterX { get; set; }

        int PhysicalCenterY { get; set; }

        int PhysicalWidth { get; set; }

        int PhysicalHeight { get; set; }

        int PhysicalRotation { get; set; }

        int PhysicalPixelWidth { get; set; }

        int PhysicalPixelHeight { get; set; }

        int PhysicalBezelTop { get; set; }

        int PhysicalBezelBottom { get; set; }

        int PhysicalBezelLeft { get; set; }

        int PhysicalBezelRight { get; set; }

        /// <summary>
        /// Defaults to Split, the option whose value is 0.
        /// </summary>
        BezelOption BezelOption { get; set; }

        #endregion

        #region Canvas Details

        int CanvasCenterX { get; set; }

        int CanvasCenterY { get; set; }

        int CanvasWidth { get; set; }

        int CanvasHeight { get; set; }

        int CanvasRotation { get; set; }

        /// <summary>
        /// Canvas scale is kept per axis as pixels per micron, so X and Y may differ.
        /// </summary>
        double CanvasXPixelsPerMicron { get; set; }

        double CanvasYPixelsPerMicron { get; set; }

        int Zorder { get; set; }

        #endregion

        bool HasPositionError { get; set; }

        /// <summary>
        /// Where the item was first dropped, held as a PortablePoint.
        /// </summary>
        PortablePoint InitialDropPoint { get; set; }
    }
}
