/*
 * Clips a preview element to the union of the rectangles of the items in Displays, so only the
 * parts covered by displays stay visible. The clip is built when DoClipping becomes true, or on
 * attach if it is already true, and removed when DoClipping becomes false. Displays has no change
 * callback, so edits to the collection do not rebuild the clip on their own.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace ObsaLix.WPF.Behaviors
{
    public class PreviewVideoClipBehavior : Behavior<FrameworkElement>
    {
		public static readonly DependencyProperty DoClippingProperty =
		DependencyProperty.Register("DoClipping", typeof(bool), typeof(PreviewVideoClipBehavior),
			new PropertyMetadata(false, OnDoClippingChanged));

		private static void OnDoClippingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var host = d as PreviewVideoClipBehavior;
			if (host == null || host.AssociatedObject == null)
				return;

			if ((bool)e.NewValue)
				host.CalculateClip();
			// reset clip if clipping shall be switched off
			else
				host.AssociatedObject.Clip = null;
		}

		public bool DoClipping
		{
			get { return (bool)GetValue(DoClippingProperty); }
			set { SetValue(DoClippingProperty, value); }
		}

		protected override void OnAttached()
		{
			base.OnAttached();
			if (DoClipping)
				CalculateClip();
		}

		public static readonly DependencyProperty DisplaysProperty =
		DependencyProperty.Register("Displays", typeof(ObsaLix.Core.MVVM.ObservableViewModelCollection<ObsaLix.Core.ViewModels.EditorItem, ObsaLix.Core.Model.VideoOutputConnector>), typeof(PreviewVideoClipBehavior),
			new PropertyMetadata(null));

		public ObsaLix.Core.MVVM.ObservableViewModelCollection<ObsaLix.Core.ViewModels.EditorItem, ObsaLix.Core.Model.VideoOutputConnector> Displays
		{
			get { return (ObsaLix.Core.MVVM.ObservableViewModelCollection<ObsaLix.Core.ViewModels.EditorItem, ObsaLix.Core.Model.VideoOutputConnector>)GetValue(DisplaysProperty); }
			set { SetValue(DisplaysProperty, value); }
		}

		private void CalculateClip()
        {
			if(Displays == null)
			{
				AssociatedObject.Clip = null;
				return;
			}

            GeometryGroup newClipGeometry = new GeometryGroup();
			// Nonzero fills the areas where rectangles overlap, so the clip is their union with no
			// holes.
			newClipGeometry.FillRule = System.Windows.Media.FillRule.Nonzero;

			foreach (EditorItem item in Displays)
			{
				RectangleGeometry clipRegion = new RectangleGeometry();
				double left = 0;
				double top = 0;
				double width = 0;
				double height = 0;

				// Item offsets are converted by WallPixelHelper.MicronsToWallPixels and measured
				// from the centre of the element's set Width and Height. For example, with Width
				// 800 and Height 600, a converted LeftNoBezel of -100 and TopNoBezel of -50 give a
				// rectangle starting at (300, 250).
				left = AssociatedObject.Width / 2 + WallPixelHelper.MicronsToWallPixels(item.LeftNoBezel);
				top = AssociatedObject.Height / 2 + WallPixelHelper.MicronsToWallPixels(item.TopNoBezel);
				width = WallPixelHelper.MicronsToWallPixels(item.Width);
				height = WallPixelHelper.MicronsToWallPixels(item.Height);

				clipRegion.Rect = new Rect(left, top, width, height);
				// Each rectangle turns by item.Rotation degrees about its own centre. In the
				// example, with a width of 200 and a height of 100, that centre is (400, 300).
				clipRegion.Transform = new RotateTransform(item.Rotation, left + width / 2, top + height / 2);

				clipRegion.Rect = new Rect(left, top, width, height);
				AssociatedObject.Clip = clipRegion;

				newClipGeometry.Children.Add(clipRegion);
			}

            AssociatedObject.Clip = newClipGeometry;
        }
    }
}
