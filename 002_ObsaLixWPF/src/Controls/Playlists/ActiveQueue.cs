using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ObsaLix.WPF.Controls.Playlists
{
    // This class is a Canvas that supports Measure/Arrange independently of its panel.
    public class ActiveQueueItemsCanvas : Canvas
    {
        // Override so we can size the child items outside the measure bounds.
        protected override Size MeasureOverride(Size constraint)
        {
            // With no children there is nothing to size, so use the default measure.
            if (InternalChildren.Count == 0)
            {
                // With no children, the default measure applies and no item position is read.
                return base.MeasureOverride(constraint);
            }

            // Need to call measure on the children to make sure they get sized, or
            // they will not be arranged.
            base.MeasureOverride(constraint);

            // Calculate the visible size required to be able to display the entire item set.
            var width = Math.Max(0, InternalChildren.OfType<ActiveQueueItemsControlItem>().Max(i => i.DesiredSize.Width + i.X));
            // Canvas.Top is always 0 (the X setter sets it), so the height is the tallest item.
            // The width is the rightmost edge: an item at X = 30 and 100 wide needs 130. Items
            // placed left of zero have negative X, and the Math.Max clamps the result at 0.
            var height = Math.Max(0, InternalChildren.OfType<ActiveQueueItemsControlItem>().Max(i => i.DesiredSize.Height + (double)i.GetValue(Canvas.TopProperty)));

            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            return base.ArrangeOverride(arrangeSize);
        }
    }

    public class ActiveQueueItemsControl : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemsProperty =
                            DependencyProperty.Register(
                                            nameof(SelectedItems),
                                            typeof(System.Collections.IList),
                                            typeof(ActiveQueueItemsControl),
                                            new PropertyMetadata());

        public static readonly DependencyProperty HasItemsSelectedProperty =
               DependencyProperty.Register(
                                nameof(HasItemsSelected),
                                typeof(bool),
                                typeof(ActiveQueueItemsControl),
                new PropertyMetadata(false));

        public static readonly DependencyProperty SelectedIndexProperty =
                           DependencyProperty.Register(
                                            nameof(SelectedIndex),
                                            typeof(int),
                                            typeof(ActiveQueueItemsControl),
                           new PropertyMetadata(0, OnValuesChanged));
        public static readonly DependencyProperty SpaceBetweenItemsProperty =
                           DependencyProperty.Register(
                                            nameof(SpaceBetweenItems),
                                            typeof(double),
                                            typeof(ActiveQueueItemsControl),
                           new PropertyMetadata(20.0, OnValuesChanged));
        public static readonly DependencyProperty GapToFirstItemProperty =
                          DependencyProperty.Register(
                                           nameof(GapToFirstItem),
                                           typeof(double),
                                           typeof(ActiveQueueItemsControl),
                          new PropertyMetadata(30.0, OnValuesChanged));

        // Internal members allow the control to coordinate layout with the items.
        private ItemsPresenter ItemsPresenter;
        private ActiveQueueItemsCanvas ItemsCanvas;

        public ActiveQueueItemsControl()
        {
            this.DefaultStyleKey = typeof(ActiveQueueItemsControl);
            SetCurrentValue(SelectedItemsProperty, new List<object>());
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public System.Collections.IList SelectedItems
        {
            get { return (System.Collections.IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public bool HasItemsSelected
        {
            get { return (bool)GetValue(HasItemsSelectedProperty); }
            set { SetValue(HasItemsSelectedProperty, value); }
        }

        public double SpaceBetweenItems
        {
            get { return (double)GetValue(SpaceBetweenItemsProperty); }
            set { SetValue(SpaceBetweenItemsProperty, value); }
        }
        public double GapToFirstItem
        {
            get { return (double)GetValue(GapToFirstItemProperty); }
            set { SetValue(GapToFirstItemProperty, value); }
        }
        /// <summary>
        /// A change to the SelectedIndex, SpaceBetweenItems or GapToFirstItem property means
        /// that we need to re-layout the items.
        /// </summary>
        private static void OnValuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as ActiveQueueItemsControl;
            // Lays out with animation, then remeasures the canvas so its size follows the new
            // positions. ItemsCanvas is null until the template has been applied.
            control.LayoutChildren();
            control.ItemsCanvas?.InvalidateMeasure();
        }

        // When we apply our template, we need to pull out the ItemsPresenter.
        // When the container is ready, this will help us layout the child items.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ItemsPresenter = (ItemsPresenter)GetTemplateChild("ItemsPresenter");
            // Forces the panel to be built now; otherwise FindName can find no itemCanvas in the
            // ItemsPanel template.
            ItemsPresenter.ApplyTemplate();
            ItemsCanvas = (ActiveQueueItemsCanvas)ItemsPanel.FindName("itemCanvas", ItemsPresenter);
        }

        // Keeps SelectedItems in step with the selection state of an item.
        public void NotifyItemSelection(ActiveQueueItemsControlItem item)
        {
            // SelectedItems holds data items, not containers. This runs only from the IsSelected
            // change callback, so one item is never added twice in a row.
            var data = ItemContainerGenerator.ItemFromContainer(item);
            if (item.IsSelected)
            {
                SelectedItems.Add(data);
            }
            else
            {
                SelectedItems.Remove(data);
            }
            HasItemsSelected = SelectedItems.Count > 0;
        }

        public void SetItemSelection(ActiveQueueItemsControlItem item, bool newValue)
        {

            // With Ctrl held, only this item toggles and the rest of the selection stays. Without
            // Ctrl, clicking an already selected item while several are selected narrows the
            // selection to that item; otherwise the selection becomes this item alone, or nothing.
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            {
                 item.IsSelected = newValue;
            }
            else if(SelectedItems.Count > 1 && !newValue)
            {
                // UnselectAllItems also clears this item, so setting it true again fires the
                // change callback and re-adds it.
                UnselectAllItems();
                item.IsSelected = true;
            }
            else
            {
                UnselectAllItems();
                item.IsSelected = newValue;
            }
        }

        private void UnselectAllItems()
        {
            // Containers are collected first because clearing IsSelected calls
            // NotifyItemSelection, which removes from SelectedItems; changing it while enumerating
            // would throw.
            var list = new List<ActiveQueueItemsControlItem>();
            foreach(var s in SelectedItems)
            {
                list.Add(ItemContainerGenerator.ContainerFromItem(s) as ActiveQueueItemsControlItem);
            }
            foreach (var s in list)
            {
                s.IsSelected = false;
            }

            SelectedItems.Clear();
        }

        // This notification provides a chance to correspond to collection events for modifying the actual collection.
        // The multiselect control has a union of collection operations and container operations.
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    // Removed data items are dropped so SelectedItems holds only items still in
                    // the control.
                    if (e.OldItems != null)
                    {
                        foreach (var c in e.OldItems)
                        {
                            SelectedItems.Remove(c);
                            HasItemsSelected = SelectedItems.Count > 0;
                        }
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
                    if (SelectedItems != null)
                    {
                        SelectedItems.Clear();
                        HasItemsSelected = false;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    break;
            }
            base.OnItemsChanged(e);
        }

        // ItemsControl implementation points to our content container and item container style.
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ActiveQueueItemsControlItem();
        }

        // We can prepare the container... but we need to undo this at done because we hook up events!
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var container = element as ActiveQueueItemsControlItem;
            if (container != null && item != null)
            {
                // Hook up an event so we know when our container size changes.
                container.SizeChanged += OnItemSizeChanged;
            }
        }

        // Need to undo any container events that depend on the current item being assigned to a container.
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            var container = element as ActiveQueueItemsControlItem;
            container.SizeChanged -= OnItemSizeChanged;
            base.ClearContainerForItemOverride(element, item);
            // Lays the remaining items out again, with animation, so they close the gap left by
            // the removed container.
            LayoutChildren();
        }

        // When the item changes size, we need to relayout all the items.
        private void OnItemSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Not animated, so items snap into place when their size is first known or changes.
            LayoutChildren(false);
            ItemsCanvas.InvalidateMeasure();
        }

        // The work of positioning the items.
        protected void LayoutChildren(bool animate = true)
        {
            // Now go ahead and move the items to the correct place.
            for (var index = 0; index < Items.Count; index++)
            {
                var container = ItemContainerGenerator.ContainerFromItem(Items[index]) as ActiveQueueItemsControlItem;
                if (container != null)
                {
                    LayoutChild(container, index, animate);
                }
            }
        }

        // A helper to layout an individual item.
        protected void LayoutChild(ActiveQueueItemsControlItem item, int index, bool animate = true)
        {
            // The item at SelectedIndex sits at GapToFirstItem. Example: width 100, SelectedIndex
            // 2, gap 30 gives index 2 → 30, index 3 → 130, index 0 → -170. Each item uses its own
            // width, so the items line up only when all widths are equal.
            var xPos = (index - SelectedIndex) * item.ActualWidth + GapToFirstItem;
            item.SetValue(xPos, animate);
        }

        // You can move backwards or forwards through the items.
        public void NextItem()
        {
            SelectedIndex++;
            LayoutChildren();
        }
        public void PreviousItem()
        {
            SelectedIndex--;
            LayoutChildren();
        }
    }

    // The item will handle item positioning and animation.
    public class ActiveQueueItemsControlItem : ContentControl
    {
        // The space to the left of the item normally.
        private double _x;

        // The storyboard that moves the item horizontally.
        private Storyboard Animation;
        private DoubleAnimation _xAnimation;
        // Keep track of our animation so we can avoid placement changes while animating.
        private bool _isAnimating;

        public ActiveQueueItemsControlItem()
        {
            X = 0;
            DefaultStyleKey = typeof(ActiveQueueItemsControlItem);
        }
        public double X
        {
            get { return _x; }
            set
            {
                _x = value;
                Canvas.SetLeft(this, value);
                Canvas.SetTop(this, 0);
            }
        }

        // Perform animation if the animate property is set.  Otherwise...
        // just position the thing.
        public void SetValue(double x, bool animate)
        {
            if (animate && _xAnimation != null)
            {
                // Stops the running storyboard before retargeting it, so the new move starts from
                // the current Canvas.Left.
                if (_isAnimating)
                {
                    Animation.Stop();
                }
                _xAnimation.To = x;
                _xAnimation.Duration = new TimeSpan(0, 0, 0, 0, 500);
                _xAnimation.EasingFunction = new CubicEase() { EasingMode = EasingMode.EaseInOut };
                _isAnimating = true;
                Animation.Begin();
                // _x takes the target at once, so canvas measure sees the final position even
                // mid-animation.
                _x = x;
            }
            else
            {
                // Without a storyboard from the template, the item is always placed immediately.
                Animation?.Stop();
                X = x;
            }
        }

        // When the item is assigned to a container, load the storyboard
        // that we foundin the template.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var grid = (Grid)GetTemplateChild("LayoutRoot");
            // The template must hold a Grid named LayoutRoot with a Storyboard resource keyed
            // Animation.
            Animation = (Storyboard)grid.FindResource("Animation");
            if (Animation != null)
            {
                Animation.Completed += Animation_Completed;
                _xAnimation = new DoubleAnimation();
                Animation.Children.Add(_xAnimation);
                Storyboard.SetTarget(_xAnimation, this);
                // Parentheses are the property path syntax for the attached Canvas.Left property.
                Storyboard.SetTargetProperty(_xAnimation, new PropertyPath("(Canvas.Left)"));
            }
        }
        // When the animation completes, allow the layout to be changed.
        private void Animation_Completed(object sender, EventArgs e)
        {
            _isAnimating = false;
        }

        public ActiveQueueItemsControl ParentItemsControl
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as ActiveQueueItemsControl; }
        }


        public static readonly DependencyProperty IsSelectedProperty =
                                                    DependencyProperty.Register(
                                                        nameof(IsSelected),
                                                        typeof(bool),
                                                        typeof(ActiveQueueItemsControlItem),
                                                        new PropertyMetadata(false,OnIsSelectedChanged));


        public bool IsSelected
        {
            get { return (bool)this.GetValue(IsSelectedProperty); }
            set { base.SetValue(IsSelectedProperty, value); }
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var target = d as ActiveQueueItemsControlItem;
            // Keeps the parent's SelectedItems in step before the visuals update.
            target.ParentItemsControl.NotifyItemSelection(target);
            target.UpdateStates();
        }

        // Handle various mouse events that cause item selection state to change.
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // A plain click toggles the selection; SetItemSelection applies the Ctrl and
            // multi-select rules.
            ParentItemsControl.SetItemSelection(this, IsSelected ? false : true);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            UpdateStates();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            UpdateStates();
            base.OnMouseLeave(e);
        }

        // Update the state of the selection indicator.
        private void UpdateStates()
        {
            var child = VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
            if (child != null)
            {
                // Separate hover from selection.
                if (IsMouseOver)
                {
                    VisualStateManager.GoToElementState(child, "MouseOver", true);
                }
                if (IsSelected)
                {
                    VisualStateManager.GoToElementState(child, "Selected", true);
                }
                if (!IsMouseOver && !IsSelected)
                {
                    VisualStateManager.GoToElementState(child, "Unselected", false);

                }
            }
        }
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // A Button marks the mouse-down as handled, so OnMouseLeftButtonDown never runs for
            // it. This preview handler selects the item instead.
            if(e.Source is Button)
            {
                ParentItemsControl.SetItemSelection(this, true);
            }
            base.OnPreviewMouseLeftButtonUp(e);
        }
    }
}
