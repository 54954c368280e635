using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
    /// <summary>
    /// ListBox that enables simulated multiple selection but prevents
    /// 'holding' items down on selections. To simulate multiple item
    /// selections set the boolean attached properties (SelectionHelper)
    /// for selection feedback in the individual ListBox Item templates.
    /// </summary>
    public class UnselectableListBox : ListBox
    {
        static UnselectableListBox()
        {
            // Multiple mode lets a click toggle an item without modifier keys. The handler below
            // then trims the selection to one item.
            SelectionModeProperty.OverrideMetadata(typeof(UnselectableListBox),
                new FrameworkPropertyMetadata(SelectionMode.Multiple));
        }

        public UnselectableListBox()
        {
            this.SelectionChanged += (sender, e) =>
            {
                // A click that deselects an item adds nothing, so the selection can become empty.
                if (e.AddedItems.Count > 0)
                {
                    var newSelection = e.AddedItems[0];

                    // The items are copied first because removing from SelectedItems while
                    // enumerating it would throw. Removals raise SelectionChanged again with no
                    // added items, so the handler does not loop.
                    foreach (var item in new ArrayList(this.SelectedItems))
                    {
                        if (item != newSelection)
                        {
                            this.SelectedItems.Remove(item);
                        }
                    }
                }
            };
        }
    }
}
