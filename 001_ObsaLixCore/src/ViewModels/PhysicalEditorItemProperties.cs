/*
 * Maps editor property names onto an item's physical geometry, converting between the editor's
 * top-left and size view and the item's stored center point, size and bezels. GetValue returns
 * int.MinValue for any unknown name. SetValue ignores unknown names, and these include the
 * bezel-inclusive sizes and SnapDistance, which can only be read.
 */
using ObsaLix.Core.Model;

namespace ObsaLix.Core.ViewModels
{
    public class PhysicalEditorItemProperties : IEditorItemProperty
    {
        public int GetValue(IPlaceableItem item, string propertyName)
        {
            int retValue = int.MinValue;
            switch (propertyName)
            {
                case "EditorTop":
                    // Top edge of the outer frame is the center minus half the height minus the
                    // top bezel; for example, center 1000, height 600 and bezel 20 give 1000 - 320
                    // = 680. Integer division drops the remainder of an odd height.
                    retValue = item.PhysicalCenterY - (item.PhysicalHeight / 2 + item.PhysicalBezelTop);
                    break;
                case "EditorLeft":
                    retValue = item.PhysicalCenterX - (item.PhysicalWidth / 2 + item.PhysicalBezelLeft);
                    break;
                case "EditorWidth":
                    retValue = item.PhysicalWidth;
                    break;
                case "EditorWidthWithBezels":
                    retValue = item.PhysicalWidth + item.PhysicalBezelLeft + item.PhysicalBezelRight;
                    break;
                case "EditorHeight":
                    retValue = item.PhysicalHeight;
                    break;
                case "EditorHeightWithBezels":
                    retValue = item.PhysicalHeight + item.PhysicalBezelBottom + item.PhysicalBezelTop;
                    break;
                case "SnapDistance":
                    // A fixed value, independent of the item.
                    retValue = 26500;
                    break;
            }
            return retValue;
        }

        public void SetValue(IPlaceableItem item, int newValue, string propertyName)
        {
            switch (propertyName)
            {
                case "EditorTop":
                    // Inverse of the EditorTop read: with height 600 and bezel 20, a top of 680
                    // puts the center back at 1000. A later height change keeps the center and
                    // moves the top.
                    item.PhysicalCenterY = newValue + (item.PhysicalHeight / 2 + item.PhysicalBezelTop);
                    break;
                case "EditorLeft":
                    item.PhysicalCenterX = newValue + (item.PhysicalWidth / 2 + item.PhysicalBezelLeft);
                    break;
                case "EditorWidth":
                    item.PhysicalWidth = newValue;
                    break;
                case "EditorHeight":
                    item.PhysicalHeight = newValue;
                    break;
            }
        }
    }
}
