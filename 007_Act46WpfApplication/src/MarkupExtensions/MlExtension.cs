using System;
using System.Windows.Markup;

namespace Act46WpfApplication.MarkupExtensions
{
  ///<summary>
  ///Provides the MultiLang text with the given id in XAML, e.g. Content="{ext:Ml 59}".
  ///</summary>
  [MarkupExtensionReturnType(typeof(string))]
  public class MlExtension : MarkupExtension
  {
    public MlExtension(int id_)
    {
      Id = id_;
    }

    public int Id { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider_)
    {
      return global::MultiLang.ml.ml_resource(Id);
    }
  }
}
