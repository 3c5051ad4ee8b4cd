/*
 * Holds one typed value, set by the constructor or through Value, and hands it back unchanged
 * whenever XAML calls ProvideValue.
 */
using System;
using System.Windows.Markup;

namespace Act46WpfApplication.MarkupExtensions
{
  public abstract class ValueExtension<T> : MarkupExtension
  {
    protected ValueExtension(T value_)
    {
      Value = value_;
    }

    public T Value { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider_)
    {
      return Value;
    }
  }
}
