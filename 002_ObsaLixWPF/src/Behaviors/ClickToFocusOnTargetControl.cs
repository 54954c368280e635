/*
 * Moves keyboard focus to Target whenever a button inside the associated element raises Click. The
 * handler listens to the bubbling Click event, so a click from any nested ButtonBase reaches it,
 * and it leaves Handled as it was.
 */
using System.Windows;   
using System.Windows.Controls.Primitives;   
using System.Windows.Interactivity;   
  
namespace ObsaLix.WPF.Behaviors   
{   
    /// <summary>   
    /// Behaviour to focus a control on a different single control left button click, without   
    /// operating on the single control as well.   
    /// </summary>   
    public class ClickToFocusOnTargetControl : Behavior<FrameworkElement>   
    {
        public static readonly DependencyProperty TargetProperty =   
          DependencyProperty.Register( "Target", typeof( FrameworkElement ), typeof( ClickToFocusOnTargetControl ), new UIPropertyMetadata() );   
  
        public FrameworkElement Target   
        {   
            get { return (FrameworkElement)GetValue( TargetProperty ); }   
            set { SetValue( TargetProperty, value ); }   
        }   
  
        protected override void OnAttached()   
        {   
            base.OnAttached();   
            // Passing true means clicks the button itself already marked handled are still
            // received here.
            AssociatedObject.AddHandler( ButtonBase.ClickEvent, new RoutedEventHandler( AssociatedObject_Click ), true );   
        }   
  
        protected override void OnDetaching()   
        {   
            AssociatedObject.RemoveHandler( ButtonBase.ClickEvent, new RoutedEventHandler( AssociatedObject_Click ) );   
  
            base.OnDetaching();   
        }   
  
        private void AssociatedObject_Click( object sender, RoutedEventArgs e )   
        {   
            // With no Target set, a click changes no focus.
            Target?.Focus();
        }   
    }   
}
