using System.Windows;
using System.Windows.Controls;

namespace ObsaLix.WPF.Controls
{
	/// <summary>
	/// Finds a template by the item's type name with each "ViewModel" turned into "View", plus
	/// Suffix; e.g. FooViewModel with Suffix "Small" looks up "FooViewSmall".
	/// </summary>
	public class ObjectTemplateSelector : DataTemplateSelector
	{
		public string Suffix { get; set; }
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (container is FrameworkElement element && item != null)
			{
				var templateName = item.GetType().Name.Replace("ViewModel", "View");

				var resourceName = templateName + Suffix;

				return element.FindResource(resourceName) as DataTemplate;
			}

			return null;
		}
	}
}
