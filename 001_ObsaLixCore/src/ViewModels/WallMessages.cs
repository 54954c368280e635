/*
 * Defines messenger messages for changes to the wall view: a zoom-to-fit rectangle, a zoom action
 * with an optional target value, the wall's pixel size on each axis, and a keyboard handler with
 * an untyped value. Every payload property has a public setter, so a subscriber can change a
 * message after it is published.
 */
using MvvmCross.Plugins.Messenger;
using System;
namespace ObsaLix.Core.ViewModels
{
    public class ZoomToFitChangedMessage : MvxMessage
    {
        /// <summary>
        /// The parameters come as top then left, which is the reverse of an x, y order, so callers
        /// must pass them in that order.
        /// </summary>
        public ZoomToFitChangedMessage(object sender, int top, int left, int width, int height)
            : base(sender)
        {
            Top = top;
            Left = left;
            Width = width;
            Height = height;
        }

        public int Top { get; set; }
        public int Left { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class ZoomChangedMessage : MvxMessage
    {
        /// <summary>
        /// zoomToValue is optional and defaults to null, which leaves ZoomToValue without a value.
        /// </summary>
        public ZoomChangedMessage(object sender, ZoomAction action, double? zoomToValue = null)
            : base(sender)
        {
            ZoomToValue = zoomToValue;
            Action = action;
        }

        public double? ZoomToValue { get; set; }
        public ZoomAction Action { get; set; }
    }

    public class WallPixelSizeChangedMessage : MvxMessage
    {
        public WallPixelSizeChangedMessage(object sender, double xPixelSize, double yPixelSize)
            : base(sender)
        {
            XPixelSize = xPixelSize;
            YPixelSize = yPixelSize;
        }

        public double XPixelSize { get; set; }
        public double YPixelSize { get; set; }
    }

    public class WallKeyboardHandlerMessage : MvxMessage
    {
        /// <summary>
        /// Value is held as object, and nothing shown here constrains its type.
        /// </summary>
        public WallKeyboardHandlerMessage(object sender, WallKeyHandler wallKeyHandler, object value)
            : base(sender)
        {
            Value = value;
            this.WallKeyHandler = wallKeyHandler;
        }

        public object Value { get; set; }
        public WallKeyHandler WallKeyHandler { get; set; }
    }
}
