/*
 * Picks a data template for grouped or single plant items by looking up keyed resources from the
 * container, and returns null when nothing matches.
 */
using System.Windows;
using System.Windows.Controls;
using Act46FormsModel;
using System.Windows.Media.Effects;
using Act46FormsModel.BusinessObjects;
using System.Windows.Markup;
using System.Windows.Data;
using ACT46Lib;
using ACT46Lib.Logging;
using System.Xml.Serialization;
using System.Runtime.Remoting.Contexts;

namespace Act46WpfApplication.Managers
{
	public class ModelDataTemplateSelector: DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item_, DependencyObject container)
		{
			FrameworkElement e = container as FrameworkElement;
			CollectionViewGroup group = item_ as CollectionViewGroup;

			if (e != null && group != null)
			{
				// An empty group gets a template only when the container is exactly a
				// TreeViewItem, not a subclass; a non-empty group always gets one.
				if ((group.ItemCount == 0 && e.GetType() == typeof(TreeViewItem)) || group.ItemCount > 0)
				{
					if (group.IsBottomLevel) //a group is bottom level if its items are not CollectionViewGroups
					{
						return e.FindResource("PltMultiDataTemplate") as DataTemplate;
					}
					else
					{
						return e.FindResource("AhwDataTemplate") as DataTemplate;
					}
				}
			}

			// The exact type match means subclasses of PlantModel fall through to null.
			if (e != null && item_ != null && item_.GetType() == typeof(PlantModel))
			{
				return e.FindResource("PltSglDataTemplate") as DataTemplate;
			}

			return null;
		}
	}
}
