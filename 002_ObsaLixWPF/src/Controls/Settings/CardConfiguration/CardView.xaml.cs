/*
 * An MvvmCross WPF card view whose constructor only loads its XAML.
 */
using MvvmCross.Wpf.Views;
using System.Windows;

namespace ObsaLix.WPF.Controls.Settings.CardConfiguration
{
    public partial class CardView : MvxWpfView
    {
        public CardView()
        {
            InitializeComponent();
        }
    }
}
