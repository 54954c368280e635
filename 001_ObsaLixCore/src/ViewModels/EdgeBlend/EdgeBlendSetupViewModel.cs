/*
 * Holds one EdgeBlendOverlapPair, supplied through Create, and turns its overlap into edge-blend
 * settings on the pair's two video outputs. AddEdgeBlend and UpdateOverlapValues both place each
 * output's blend edges inside its rotated bounding box and write the overlap width onto the facing
 * sides; only AddEdgeBlend also switches the grids on. RemoveBlendFromPair zeroes those sides and
 * resets an output that is left with no overlap. Create must run first, because every property and
 * command dereferences the pair.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.EdgeBlend
{
    public class EdgeBlendSetupViewModel : BaseViewModel
    {
		private EdgeBlendOverlapPair _edgeBlendOverlapPair;
		private bool _showEdgeBlendSetupControl;

		public EdgeBlendSetupViewModel()
		{
			
		}

		public void Create(EdgeBlendOverlapPair overlappingArea)
		{
			EdgeBlendOverlapPair = overlappingArea;
		}

		public EdgeBlendOverlapPair EdgeBlendOverlapPair
		{
			get
			{
				return _edgeBlendOverlapPair;
			}
			private set
			{
				_edgeBlendOverlapPair = value;
				RaisePropertyChanged(nameof(EdgeBlendOverlapPair));
			}
		}

		public bool ShowEdgeBlendSetupControl
		{
			get
			{
				return _showEdgeBlendSetupControl;
			}
			set
			{
				_showEdgeBlendSetupControl = value;
				RaisePropertyChanged(nameof(ShowEdgeBlendSetupControl));
			}
		}

		public bool IsEdgeBlendEnabled
		{
			get { return EdgeBlendOverlapPair.IsEdgeBlendEnabled; }
		}

		public bool HasOverlapChanged
		{
			get { return EdgeBlendOverlapPair.HasOverlapChanged; }
		}

		public double EdgeBlendAreaTop
		{
			get { return EdgeBlendOverlapPair.EdgeBlendArea.Top; }
		}

		public double EdgeBlendAreaLeft
		{
			get { return EdgeBlendOverlapPair.EdgeBlendArea.Left; }
		}

		public double EdgeBlendAreaWidth
		{
			get { return EdgeBlendOverlapPair.EdgeBlendArea.Width; }
		}

		public double EdgeBlendAreaHeight
		{
			get { return EdgeBlendOverlapPair.EdgeBlendArea.Height; }
		}

		[MvxCommand]
		public async Task AddEdgeBlend()
		{
			// Both items of the pair are expected to be VideoOutputConnector instances; the
			// results of the as casts are used without null checks.
			var output1 = EdgeBlendOverlapPair.Output1.Item as VideoOutputConnector;
			var output2 = EdgeBlendOverlapPair.Output2.Item as VideoOutputConnector;

			SetEdgeBlendPosition(output1);
			SetEdgeBlendPosition(output2);

			SetEdgeBlendOverlapPosition(output1, output2);

			output1.InnerGrid = InnerGrid.All;
			output2.InnerGrid = InnerGrid.All;

			EnableGridOuterLines(output1);
			EnableGridOuterLines(output2);

			// Raised so that bindings re-read the pair's enabled flag after the outputs change.
			RaisePropertyChanged(nameof(IsEdgeBlendEnabled));
		}

		[MvxCommand]
		public async Task RemoveEdgeBlend()
		{
			RemoveBlendFromPair();
		}

		public void RemoveBlendFromPair()
		{
			var output1 = EdgeBlendOverlapPair.Output1.Item as VideoOutputConnector;
			var output2 = EdgeBlendOverlapPair.Output2.Item as VideoOutputConnector;

			RemovedEdgeBlendFromOutputSide(output1, EdgeBlendOverlapPair.Output1OverlapSide);
			RemovedEdgeBlendFromOutputSide(output2, EdgeBlendOverlapPair.Output2OverlapSide);

			RaisePropertyChanged(nameof(IsEdgeBlendEnabled));
		}

		/// <summary>
		/// Recomputes positions and overlaps after the layout changes, and leaves grid and mode
		/// settings untouched.
		/// </summary>
		public void UpdateOverlapValues()
		{
			var output1 = EdgeBlendOverlapPair.Output1.Item as VideoOutputConnector;
			var output2 = EdgeBlendOverlapPair.Output2.Item as VideoOutputConnector;

			SetEdgeBlendPosition(output1);
			SetEdgeBlendPosition(output2);

			SetEdgeBlendOverlapPosition(output1, output2);
		}

		private void RemovedEdgeBlendFromOutputSide(VideoOutputConnector output, EdgeBlendPairOverlapSide sideToRemove)
		{
			// Only the side this pair used is zeroed. The reset runs only once all four sides are
			// zero: clearing Left while Right is still 200 keeps the blend.
			switch (sideToRemove)
			{
				case EdgeBlendPairOverlapSide.Left:
					output.LeftOverlap = 0;
					break;
				case EdgeBlendPairOverlapSide.Top:
					output.TopOverlap = 0;
					break;
				case EdgeBlendPairOverlapSide.Right:
					output.RightOverlap = 0;
					break;
				case EdgeBlendPairOverlapSide.Bottom:
					output.BottomOverlap = 0;
					break;
				default:
					break;
			}

			if (output.LeftOverlap == 0 && output.RightOverlap == 0 && output.TopOverlap == 0 && output.BottomOverlap == 0)
			{
				output.ResetEdgeBlend(false);
			}
		}

		private void SetEdgeBlendPosition(VideoOutputConnector output)
		{
			// The output's rectangle starts at its layout centre minus half its size and is
			// rotated by RotateOutDeg; the blend is bounded by the axis-aligned box around that
			// rotated shape.
			var rectFromMidpoint = new TransformableRect(
				output.LayoutXCentre - (output.WidthInLayout / 2),
				output.LayoutYCentre - (output.HeightInLayout / 2),
				output.WidthInLayout,
				output.HeightInLayout,
				output.RotateOutDeg);

			var boundingRect = rectFromMidpoint.BoundingBox;

			// Each blend edge sits one unit inside the bounding box, truncated to int: an
			// unrotated output 1920 wide and centred at 960 gives LeftEBPos 1 and RightEBPos 1919.
			if (output.LeftEBPos != boundingRect.Left)
			{
				output.LeftEBPos = (int)boundingRect.Left + 1;
			}

			if (output.RightEBPos != boundingRect.Right)
			{
				output.RightEBPos = (int)boundingRect.Right - 1;
			}

			if (output.TopEBPos != boundingRect.Top)
			{
				output.TopEBPos = (int)boundingRect.Top + 1;
			}

			if (output.BottomEBPos != boundingRect.Bottom)
			{
				output.BottomEBPos = (int)boundingRect.Bottom - 1;
			}
		}


		private void EnableGridOuterLines(VideoOutputConnector output)
		{
			// Grids are switched only when the mode is not already Normal; an output that is
			// already Normal keeps its current OuterGrid.
			if (output.EdgeBlend_Mode != EdgeBlend_Mode.Normal)
			{
				output.EdgeBlend_Mode = EdgeBlend_Mode.Normal;
				output.OuterGrid = OuterGrid.On;
			}
		}

		private void SetEdgeBlendOverlapPosition(VideoOutputConnector output1, VideoOutputConnector output2)
		{
			var output1Rect = new TransformableRect(
				output1.LayoutXCentre - (output1.WidthInLayout / 2),
				output1.LayoutYCentre - (output1.HeightInLayout / 2),
				output1.WidthInLayout,
				output1.HeightInLayout,
				output1.RotateOutDeg);


			var xOverlappedLeftPosition = EdgeBlendOverlapPair.XOverlapLeft;
			var xOverlap = EdgeBlendOverlapPair.XOverlap;
			var yOverlapTopPosition = EdgeBlendOverlapPair.YOverlapTop;
			var yOverlap = EdgeBlendOverlapPair.YOverlap;

			// The axis with the smaller overlap is taken as the shared edge: XOverlap 200 and
			// YOverlap 1080 set only the left and right sides, while equal values set both axes.
			if (xOverlap == Math.Min(xOverlap, yOverlap))
			{
				// If the overlap starts at output1's left bounding edge, output1's left side meets
				// output2's right side; otherwise output1's right side meets output2's left side.
				if(xOverlappedLeftPosition == output1Rect.BoundingBox.Left)
				{
					output1.LeftOverlap = (int)xOverlap;
					output2.RightOverlap = (int)xOverlap;
				}
				else
				{
					output1.RightOverlap = (int)xOverlap;
					output2.LeftOverlap = (int)xOverlap;
				}
			}

			if (yOverlap == Math.Min(xOverlap, yOverlap))
			{
				// The same test runs vertically: an overlap that starts at output1's top pairs
				// output1's top side with output2's bottom side.
				if (yOverlapTopPosition == output1Rect.BoundingBox.Top)
				{
					output1.TopOverlap = (int)yOverlap;
					output2.BottomOverlap = (int) yOverlap;
				}
				else
				{
					output1.BottomOverlap = (int)yOverlap;
					output2.TopOverlap = (int) yOverlap;
				}
			}
		}
	}
}
