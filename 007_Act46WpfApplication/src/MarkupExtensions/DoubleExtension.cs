using System.Windows.Markup;
using System.Windows;

namespace Act46WpfApplication.MarkupExtensions
{
	///<summary>
	///Provides a double value in XAML, e.g. for defining it as a resource.
	///</summary>
  public class DoubleExtension : ValueExtension<double>
  {
    public DoubleExtension(double value_)
      : base(value_)
    {
    }
  }
}
