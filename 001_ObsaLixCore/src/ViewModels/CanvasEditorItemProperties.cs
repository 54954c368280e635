/*
 * Converts named editor properties to and from an IPlaceableItem, whose position is stored as a
 * canvas center, so the editor can work with a top-left edge that includes bezels. GetValue
 * returns int.MinValue for any name it does not list. SetValue changes only position and size and
 * ignores every other name.
 */
using ObsaLix.Core.Model;

namespace ObsaLix.Core.ViewModels
{
    public class CanvasEditorItemProperties : IEditorItemProperty
    {
        public int GetValue(IPlaceableItem item, string propertyName)
        {
            // Callers get int.MinValue when the property name is not recognized.
            int value = int.MinValue;

            switch (propertyName)
            {
                case "EditorTop":
                    // The top edge of the bezel is the center minus half the height minus the top
                    // bezel, so center 500, height 200 and bezel 10 give 390; integer division
                    // truncates odd heights, so 201 / 2 is 100.
                    value = item.CanvasCenterY - item.CanvasHeight / 2 - item.BezelTop;
                    break;
                case "EditorLeft":
                    value = item.CanvasCenterX - item.CanvasWidth / 2 - item.BezelLeft;
                    break;
                case "EditorWidth":
                    value = item.CanvasWidth;
                    break;
                case "EditorWidthWithBezels":
                    value = item.CanvasWidth + item.BezelLeft + item.BezelRight;
                    break;
                case "EditorHeight":
                    value = item.CanvasHeight;
                    break;
                case "EditorHeightWithBezels":
                    value = item.CanvasHeight + item.BezelBottom + item.BezelTop;
                    break;
                case "SnapDistance":
                    value = 50;
                    break;
                default:
                    break;
            };

            return value;
        }

        public void SetValue(IPlaceableItem item, int newValue, string propertyName)
        {
            switch (propertyName)
            {
                case "EditorTop":
                    // This reverses the EditorTop read, so 390 with height 200 and bezel 10 gives
                    // back center 500; it uses the current height, so set the height first.
                    item.CanvasCenterY = newValue + item.CanvasHeight / 2 + item.BezelTop;
                    break;
                case "EditorLeft":
                    item.CanvasCenterX = newValue + item.CanvasWidth / 2 + item.BezelLeft;
                    break;
                case "EditorWidth":
                    item.CanvasWidth = newValue;
                    break;
                case "EditorHeight":
                    item.CanvasHeight = newValue;
                    break;
                default:
                    break;
            }
        }
    }
}
