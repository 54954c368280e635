/*
 * Draws a dotted yellow outline the size of a placed item over an adorned element during a drag,
 * centred on the position last passed to SetPosition.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels;
using ObsaLix.WPF.Helpers;

namespace ObsaLix.WPF.Controls
{
    public class DragAdorner : Adorner
    {
        private AdornerLayer _adornerLayer;
        private double _left;
        private double _top;

        private EditorItem _item;

        public DragAdorner(UIElement adornedElement, AdornerLayer adornerLayer, IPlaceableItem data) : base(adornedElement)
        {
            _adornerLayer = adornerLayer;

            // Built once from the dragged data; its Width and Height size the outline, and its
            // Left and Top give the start position.
            _item = ObjectCreator.CreateAndStart<EditorItem>(new { data });
            _left = _item.Left;
            _top = _item.Top;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            SolidColorBrush itemBackgroundYellowBrush = Application.Current.FindResource("CM_YellowColorBrush") as SolidColorBrush;
            Pen pen = new Pen(itemBackgroundYellowBrush, 1);
            pen.DashStyle = System.Windows.Media.DashStyles.Dot;
            var outsideRect = new Rect(_left, _top, _item.Width + 1, _item.Height + 1);
            drawingContext.DrawRectangle(null, pen, outsideRect);
        }


        /// <summary>
        /// Centres the outline on the given point and asks the adorner layer to redraw; e.g. a
        /// 100x50 item at (300, 200) gets left 250, top 175.
        /// </summary>
        public void SetPosition(double left, double top)
        {
            _left = left - _item.Width / 2;
            _top = top - _item.Height / 2;
            _adornerLayer?.Update(AdornedElement);
        }
    }

}
