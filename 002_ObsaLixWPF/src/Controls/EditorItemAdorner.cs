/*
 * Provides the on-canvas editing handles for an editor item: a selection adorner with eight resize
 * thumbs and a rotate thumb, and a dotted-outline adorner for moves. Resize and rotate drags write
 * straight back to the item's Left, Top, Width, Height and Rotation, whose sizes are in microns
 * and converted to and from wall pixels with WallPixelHelper. DragStarted must run before
 * DragDelta, because it captures the original geometry, the thumb's multipliers and the rotated
 * anchor that later deltas are measured against. A per-frame Rendering flag throttles resize work,
 * and the handles scale with the wall zoom through a bound ScaleTransform.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using ObsaLix.WPF.Controls.Wall;
using ObsaLix.WPF.Helpers;
using ObsaLix.WPF.Converters;
using ObsaLix.WPF.Converters.Wall;
using System.Windows.Data;
using ObsaLix.Core.ViewModels;
using System.Windows.Input;

namespace ObsaLix.WPF.Controls
{
	/// <summary>
	/// Selection adorner; the adorned element must be an EditorItemControl or sit inside one, since
	/// that control's DataContext supplies the EditorItem being edited.
	/// </summary>
	public class EditorItemAdorner : Adorner
	{
		/// <summary>
		/// Thumb edge length; the ±4 offsets in ArrangeOverride are half of this but are literals,
		/// so changing it does not move them.
		/// </summary>
		readonly double _thumbWidthHeight = 8;

		private Thumb _topLeft, _topRight, _bottomLeft, _bottomRight;
        private Thumb _leftSide, _rightSide, _topSide, _bottomSide;
        private RotateThumb _rotate;
        Grid _layoutRoot;
        VisualCollection _visualChildren;
        private EditorItem _item;
        ScaleTransform _st = new ScaleTransform();
        /// <summary>
        /// Rotation captured at drag start; it is null until the first resize drag begins, and
        /// GetAnchorPointForThumb resets its center for each size it is given.
        /// </summary>
        private RotateTransform rotateTransform;
        /// <summary>
        /// Wall-space point, in microns, that stays fixed during a resize: the rotated local anchor
        /// plus the original Left and Top.
        /// </summary>
        private Point anchorPoint;
        /// <summary>
        /// Set per thumb in DragStarted: +1 when moving the pointer right or down grows that axis,
        /// -1 when moving left or up grows it, 0 when the axis is fixed.
        /// </summary>
        private int xDeltaMultiplier = 0;
        private int yDeltaMultiplier = 0;
        private int originalTop = 0;
        private int originalLeft = 0;
        /// <summary>
        /// Pointer movement summed since DragStarted, still in unscaled pixels; Resize multiplies
        /// it by the zoom scale.
        /// </summary>
        private double verticalDelta = 0;
        private double horizontalDelta = 0;
        /// <summary>
        /// Raised on each rendered frame and cleared by DragDelta, so at most one resize is applied
        /// per frame.
        /// </summary>
        private bool _updateThumbPosition = false;
        public int OriginalHeight { get; set; }
        public int OriginalWidth { get; set; }
        /// <summary>
        /// Rotation drag state: pointer vector from the center at drag start, the center itself and
        /// the item's rotation at that moment.
        /// </summary>
        private Vector? _startVector;
        private Point? _centerPoint;
        private double _initialAngle = 0.0;

        public EditorItemAdorner(UIElement adornedElement)
            : base(adornedElement)
		{
            // Unloaded detaches the static Rendering handler, which would otherwise keep this
            // adorner referenced by CompositionTarget.
            this.Unloaded += EditorItemAdorner_Unloaded;
			_visualChildren = new VisualCollection(this);

            if (adornedElement is EditorItemControl)
            {
                _item = (adornedElement as EditorItemControl).DataContext as EditorItem;
            }
            else
            {
                EditorItemControl parent = UIHelper.FindVisualParent<EditorItemControl>(adornedElement);
                _item = parent.DataContext as EditorItem;
            }

            _topLeft = new Thumb();
			_topLeft.Name = "TopLeftThumb";
			_topLeft.Height = _topLeft.Width = _thumbWidthHeight;
			_topLeft.DragDelta += DragDelta;
			_topLeft.DragStarted += DragStarted;
            // The converter maps the item's rotation to the cursor shown; every thumb gets this
            // same wiring, and its Name selects its behaviour in DragStarted and
            // GetAnchorPointForThumb.
            SetCursorBinding(_topLeft, new RotationNWSECursorConverter());

            _topRight = new Thumb();
			_topRight.Name = "TopRightThumb";
			_topRight.Height = _topRight.Width = _topLeft.Height;
			_topRight.DragDelta += DragDelta;
			_topRight.DragStarted += DragStarted;
            SetCursorBinding(_topRight, new RotationNESWCursorConverter());

            _bottomLeft = new Thumb();
			_bottomLeft.Name = "BottomLeftThumb";
			_bottomLeft.Height = _bottomLeft.Width = _topLeft.Height;
			_bottomLeft.DragDelta += DragDelta;
			_bottomLeft.DragStarted += DragStarted;
            SetCursorBinding(_bottomLeft, new RotationNESWCursorConverter());

            _bottomRight = new Thumb();
			_bottomRight.Name = "BottomRightThumb";
			_bottomRight.Height = _bottomRight.Width = _topLeft.Height;
			_bottomRight.DragDelta += DragDelta;
			_bottomRight.DragStarted += DragStarted;
            SetCursorBinding(_bottomRight, new RotationNWSECursorConverter());

            _leftSide = new Thumb();
            _leftSide.Name = "LeftThumb";
            _leftSide.Height = _leftSide.Width = _topLeft.Height;
            _leftSide.DragDelta += DragDelta;
            _leftSide.DragStarted += DragStarted;
            SetCursorBinding(_leftSide, new RotationWECursorConverter());

            _rightSide = new Thumb();
            _rightSide.Name = "RightThumb";
            _rightSide.Height = _rightSide.Width = _topLeft.Height;
            _rightSide.DragDelta += DragDelta;
            _rightSide.DragStarted += DragStarted;
            SetCursorBinding(_rightSide, new RotationWECursorConverter());

            _topSide = new Thumb();
            _topSide.Name = "TopThumb";
            _topSide.Height = _topSide.Width = _topLeft.Height;
            _topSide.DragDelta += DragDelta;
            _topSide.DragStarted += DragStarted;
            SetCursorBinding(_topSide, new RotationNSCursorConverter());

            _bottomSide = new Thumb();
            _bottomSide.Name = "BottomThumb";
            _bottomSide.Height = _bottomSide.Width = _topLeft.Height;
            _bottomSide.DragDelta += DragDelta;
            _bottomSide.DragStarted += DragStarted;
            SetCursorBinding(_bottomSide, new RotationNSCursorConverter());
            
            _rotate = new RotateThumb();
            _rotate.DragStarted += rotate_DragStarted;
            _rotate.DragDelta += rotate_DragDelta;

            // Rendering fires once per frame; its handler only raises the flag that gates
            // DragDelta.
            CompositionTarget.Rendering += CompositionTarget_Rendering;

            _layoutRoot = new Grid();
			_layoutRoot.Children.Add(_topLeft);
			_layoutRoot.Children.Add(_topRight);
			_layoutRoot.Children.Add(_bottomLeft);
			_layoutRoot.Children.Add(_bottomRight);
            _layoutRoot.Children.Add(_leftSide);
            _layoutRoot.Children.Add(_rightSide);
            _layoutRoot.Children.Add(_topSide);
            _layoutRoot.Children.Add(_bottomSide);
            
            _layoutRoot.Children.Add(_rotate);

            _visualChildren.Add(_layoutRoot);

            // Runs after _layoutRoot is filled because the zoom transform is set on it.
            SetScaleTransformAllChildren();
		}

        private void EditorItemAdorner_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= EditorItemAdorner_Unloaded;
            _item = null;
            CompositionTarget.Rendering -= CompositionTarget_Rendering;
        }

        private void CompositionTarget_Rendering(object sender, EventArgs e)
        {
            _updateThumbPosition = true;
        }

        private void rotate_DragDelta(object sender, DragDeltaEventArgs e)
        {
            RotateItemDelta();
        }

        private void rotate_DragStarted(object sender, DragStartedEventArgs e)
        {
            RotateItemStart();
        }
        #region Rotation Methods
        private void RotateItemStart()
        {
            _startVector = null; // reset
            _initialAngle = _item.Rotation;
            // Center is the element's RenderTransformOrigin applied to the item size in wall
            // pixels; it and the mouse position both use a null reference element so the vectors
            // share one coordinate space.
            _centerPoint = TranslatePoint(new System.Windows.Point((WallPixelHelper.MicronsToWallPixels(_item.Width) * this.AdornedElement.RenderTransformOrigin.X),
                (WallPixelHelper.MicronsToWallPixels(_item.Height) * this.AdornedElement.RenderTransformOrigin.Y)),
                null);
            Point currentPoint = Mouse.GetPosition(null);
            _startVector = Point.Subtract(currentPoint, _centerPoint.Value);
        }

        private void RotateItemDelta()
        {
            Vector currentVector = Point.Subtract(Mouse.GetPosition(null), _centerPoint.Value);
            // AngleBetween gives signed degrees from the start vector, so rotation is absolute
            // from the start angle, not accumulated per event. Example: start angle 30, start
            // vector (10,0), current (0,10) gives 90 and Rotation 120; both terms are truncated to
            // int.
            _item.Rotation = (int)_initialAngle + (int)Vector.AngleBetween(_startVector.Value, currentVector);
            this.InvalidateArrange();
        }

        #endregion

        private void SetCursorBinding(Thumb control, IValueConverter converter)
        {
            // The path is resolved against the adorned element, so the cursor updates whenever its
            // DataContext's Rotation changes.
            Binding myBinding = new Binding("DataContext.Rotation");
            myBinding.Converter = converter;
            myBinding.Source = this.AdornedElement;
            control.SetBinding(FrameworkElement.CursorProperty, myBinding);
        }
		private void SetScaleTransformAllChildren()
		{
            // Without a CanvasControl ancestor no binding is made and _st keeps its default scale
            // of 1.
            CanvasControl parent = UIHelper.FindVisualParent<CanvasControl>(this.AdornedElement);
            if (parent != null)
            {
                ZoomableTextSizeConverter converter = new ZoomableTextSizeConverter();
                Binding myBinding = new Binding("DataContext.CurrentVideoWall.Zoom");
                myBinding.Converter = converter;
                myBinding.ConverterParameter = 68;
                myBinding.Source = parent;

                // Replaces the field's initial transform; Resize and OnRender read ScaleX from it,
                // so they see the bound zoom value.
                _st = new ScaleTransform();

                //Set ScaleX and ScaleY to the Zoom prop of the wall using the converter
                BindingOperations.SetBinding(_st, ScaleTransform.ScaleXProperty, myBinding);
                BindingOperations.SetBinding(_st, ScaleTransform.ScaleYProperty, myBinding);
                TransformGroup transformGroup = new TransformGroup();

                transformGroup.Children.Add(_st);
                // LayoutTransform, unlike RenderTransform, changes the laid-out size of
                // _layoutRoot, whose ActualWidth and ActualHeight ArrangeOverride reads.
                _layoutRoot.LayoutTransform = transformGroup;
                _layoutRoot.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            }
        }

        /// <summary>
        /// The snapshot taken here is the baseline for every DragDelta of the drag; Resize computes
        /// original plus total change rather than adding increments.
        /// </summary>
        private void DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            
            // Original size and position are captured at drag start.
            OriginalHeight = _item.Height;
            OriginalWidth = _item.Width;
            originalTop = _item.Top;
            originalLeft = _item.Left;
            verticalDelta = 0;
            horizontalDelta = 0;

            double angle = _item.Rotation;

            // Rotation stays fixed for the whole drag; GetAnchorPointForThumb needs this transform
            // to exist.
            rotateTransform = new RotateTransform(angle);

            // Example at rotation 0: TopLeftThumb on an item with Left 10, Top 20, Width 100,
            // Height 50 gives local anchor (100,50) and wall anchor (110,70), its bottom-right
            // corner.
            anchorPoint = GetAnchorPointForThumb(thumb.Name, _item.Width, _item.Height);
            anchorPoint.X += originalLeft;
            anchorPoint.Y += originalTop;
            
            // A name not listed leaves the multipliers from the previous drag in place.
            switch (thumb.Name)
            {
                case "TopThumb":
                    //No horizontal movement.  Vertical change keeps the bottom in place.
                    xDeltaMultiplier = 0;
                    yDeltaMultiplier = -1;
                    break;
                case "BottomThumb":
                    //No horizontal movement.  Vertical change keeps the top in place.
                    xDeltaMultiplier = 0;
                    yDeltaMultiplier = 1;
                    break;
                case "LeftThumb":
                    //No vertical movement Horizontal change keeps the right in place.
                    xDeltaMultiplier = -1;
                    yDeltaMultiplier = 0;
                    break;
                case "RightThumb":
                    //No vertical movement Horizontal change keeps the left in place.
                    xDeltaMultiplier = 1;
                    yDeltaMultiplier = 0;
                    break;
                case "TopLeftThumb":
                    //Any change in height requires position change.  Dragging left increases in width.
                    xDeltaMultiplier = -1;
                    yDeltaMultiplier = -1;
                    break;
                case "BottomLeftThumb":
                    //Any change in height requires position change.  Dragging left increases in width.
                    xDeltaMultiplier = -1;
                    yDeltaMultiplier = 1;
                    break;
                case "TopRightThumb":
                    //Any change in height requires position change.  Dragging right increases in width.
                    xDeltaMultiplier = 1;
                    yDeltaMultiplier = -1;
                    break;
                case "BottomRightThumb":
                    //Any change in the width or height.  Dragging right increases in width, down increases height.
                    xDeltaMultiplier = 1;
                    yDeltaMultiplier = 1;
                    break;
            }
        }

        private void DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Events before the next rendered frame return here without adding their change to the
            // summed deltas.
            if (!_updateThumbPosition)
            {
                return;
            }
            _updateThumbPosition = false;
            Thumb thumb = sender as Thumb;

            if (thumb == null)
            {
                return;
            }
            
            this.Resize(thumb, e);
        }

        public void Resize(Thumb thumb, DragDeltaEventArgs e)
        {
            // MinWidth and MinHeight are the adorner's own properties, so the clamp applies to the
            // converted micron value.
            horizontalDelta += e.HorizontalChange;
            verticalDelta += e.VerticalChange;

            // Ensure that the Width and Height are properly affected by the Delta
            double desiredWidth = Math.Max(MinWidth, OriginalWidth + WallPixelHelper.WallPixelsToMicrons(xDeltaMultiplier * (horizontalDelta * _st.ScaleX)));
            double desiredHeight = Math.Max(MinHeight, OriginalHeight + WallPixelHelper.WallPixelsToMicrons((yDeltaMultiplier * (verticalDelta * _st.ScaleY))));

            if (_item.MaintainAspectRatio)
            {
                // With a locked ratio, the top and bottom thumbs, which have no horizontal part,
                // derive width from height; every other thumb derives height from width,
                // AspectRatio being height over width.
                if (xDeltaMultiplier == 0)
                {
                    desiredWidth = desiredHeight / _item.AspectRatio;
                }
                else
                {
                    desiredHeight = desiredWidth * _item.AspectRatio;
                }
            }

            // The same fixed point for the new size, rotated about the new center.
            Point newAnchor = GetAnchorPointForThumb(thumb.Name, desiredWidth, desiredHeight);

            // Subtracting it from the fixed wall anchor gives the Left and Top that keep that
            // point still. Continuing the TopLeftThumb example, size 120×60 gives anchor (120,60),
            // so Left -10 and Top 10 leave the bottom-right at (110,70). The casts truncate toward
            // zero.
            _item.SetSize((int)(anchorPoint.X - newAnchor.X), (int)(anchorPoint.Y - newAnchor.Y), (int)desiredWidth, (int)desiredHeight);
        }

        /// <summary>
        /// Returns, in item-local coordinates, the point that stays fixed for the thumb, rotated
        /// about the center of the given size; an unknown name uses the top-left origin.
        /// </summary>
        private Point GetAnchorPointForThumb(string thumbName, double width, double height)
        {
            Point anchorPoint = new Point(0, 0);
            switch (thumbName)
            {
                case "TopThumb":
                    //Anchor is bottom center
                    anchorPoint = new Point(width / 2, height); 
                    break;
                case "BottomThumb":
                    //Anchor is top center
                    anchorPoint = new Point(width / 2,  0);
                    break;
                case "LeftThumb":
                    //Anchor is the right
                    anchorPoint = new Point(width,  height / 2);
                    break;
                case "RightThumb":
                    //Anchor is the left
                    anchorPoint = new Point(0,  height / 2);
                    break;
                case "TopLeftThumb":
                    //Anchor is the bottom right
                    anchorPoint = new Point(width,  height);
                    break;
                case "BottomLeftThumb":
                    //Anchor is the top right
                    anchorPoint = new Point(width,  0);
                    break;
                case "TopRightThumb":
                    //Anchor is the bottom left
                    anchorPoint = new Point(0,  height);
                    break;
                case "BottomRightThumb":
                    //Anchor is the top left
                    anchorPoint = new Point(0,  0);
                    break;
            }
            // The center is reset for each size because the rotation pivot moves as the item grows
            // or shrinks.
            rotateTransform.CenterX = width / 2;
            rotateTransform.CenterY = height / 2;
            return rotateTransform.Transform(anchorPoint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // _layoutRoot is centered on the adorner origin using the adorner's own desired size.
            _layoutRoot.Arrange(new Rect(-DesiredSize.Width / 2, -DesiredSize.Height / 2, DesiredSize.Width, DesiredSize.Height));

            // Each thumb gets a rect the full size of _layoutRoot, offset so its origin sits just
            // outside a corner or edge midpoint.
            _topLeft.Arrange(new Rect(-4, -4, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));
			_topRight.Arrange(new Rect(_layoutRoot.ActualWidth + 4, -4, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));
			_bottomLeft.Arrange(new Rect(-4, _layoutRoot.ActualHeight + 4, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));
			_bottomRight.Arrange(new Rect(_layoutRoot.ActualWidth + 4, _layoutRoot.ActualHeight + 4, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));

            _leftSide.Arrange(new Rect(-4, _layoutRoot.ActualHeight / 2, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));
            _rightSide.Arrange(new Rect(_layoutRoot.ActualWidth + 4, _layoutRoot.ActualHeight / 2, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));
            _topSide.Arrange(new Rect(_layoutRoot.ActualWidth / 2, - 4, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));
            _bottomSide.Arrange(new Rect(_layoutRoot.ActualWidth / 2, _layoutRoot.ActualHeight + 4, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));
            
            // The rotate handle sits above the top-edge midpoint, further out than the top thumb.
            _rotate.Arrange(new Rect(_layoutRoot.ActualWidth / 2, -23, _layoutRoot.ActualWidth, _layoutRoot.ActualHeight));

            return finalSize;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			Rect adornedElementRect = new Rect(this.AdornedElement.RenderSize);

            // FindResource throws if the key is missing from the application resources.
            var brush = Application.Current.FindResource("CM_YellowColorBrush") as SolidColorBrush;

            Pen renderPen = new Pen();
            renderPen.Brush = brush;
            // Pen thickness follows the zoom scale held in _st, which keeps its default scale of 1
            // when there is no CanvasControl ancestor.
            renderPen.Thickness = 2 * _st.ScaleX;
            renderPen.DashStyle = DashStyles.Dot;

            Grid parent = UIHelper.FindVisualParent<Grid>(this.AdornedElement);
            Rect parentBounds = new Rect(parent.DesiredSize);
            
            // The outline is drawn one unit outside the element's render bounds on every side, so
            // it does not cover the element's edge.
            drawingContext.DrawRectangle(null, renderPen, new Rect(adornedElementRect.TopLeft.X - 1, adornedElementRect.TopLeft.Y - 1, adornedElementRect.Size.Width + 2, adornedElementRect.Size.Height + 2) );
		}

		/// <summary>
		/// Only _layoutRoot is a direct visual child; the thumbs render and take hit tests through
		/// it.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return _visualChildren.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return _visualChildren[index];
		}
	}

	/// <summary>
	/// Move-feedback adorner that draws a dotted outline and records the offset between the item's
	/// position and the first click.
	/// </summary>
	public class EditorItemMoveSnapAdorner : Adorner
	{
		VisualCollection _visualChildren;
        private EditorItem _item;
		private Point _clickPosition;
        private AdornerLayer _adornerLayer;
        SolidColorBrush _yellow;

        private double _intialTop;
        private double _intialLeft;

		public EditorItemMoveSnapAdorner(UIElement adornedElement, EditorItem item, Point intialClickPosition) : base(adornedElement)
		{
            _visualChildren = new VisualCollection(this);
			_item = item;
            _clickPosition = intialClickPosition;

			_adornerLayer = AdornerLayer.GetAdornerLayer(adornedElement);
            // Item position minus click point, so adding a later pointer position keeps the grab
            // offset. Example: Left 500 and click X 120 give 380; a pointer at 150 then yields
            // 530.
            _intialLeft = _item.Left - _clickPosition.X;
            _intialTop = _item.Top - _clickPosition.Y;
            _yellow = Application.Current.FindResource("CM_YellowColorBrush") as SolidColorBrush;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
            Rect adornedElementRect = new Rect(this.AdornedElement.RenderSize);
            
            Pen renderPen = new Pen(_yellow, 3);
            renderPen.DashStyle = DashStyles.Dot;

            // Outline matches the element bounds exactly, drawn with a fixed 3-unit pen that is
            // not zoom-scaled.
            drawingContext.DrawRectangle(null, renderPen, new Rect(adornedElementRect.TopLeft.X, adornedElementRect.TopLeft.Y, adornedElementRect.Size.Width, adornedElementRect.Size.Height));
		}
        
        public void SetPosition(double currentPosX, double currentPosY)
        {
            double desiredLeft = _intialLeft + currentPosX;
            double desiredTop = _intialTop + currentPosY;
        }

        public void SetSnapPosition(int snapX, int snapY)
        {
          
        }

		/// <summary>
		/// Nothing is added to _visualChildren, so the count is 0 and only OnRender draws.
		/// </summary>
		protected override int VisualChildrenCount
		{
			get { return _visualChildren.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return _visualChildren[index];
		}
	}
}
