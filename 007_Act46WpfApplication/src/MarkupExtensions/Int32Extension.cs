/*
 * Supplies a fixed int value from XAML through the shared generic base.
 */
using System.Windows.Markup;

namespace Act46WpfApplication.MarkupExtensions
{
  public class Int32Extension : ValueExtension<int>
  {
    public Int32Extension(int value_)
      : base(value_)
    {
    }
  }
}
