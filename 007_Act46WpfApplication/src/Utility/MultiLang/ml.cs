namespace Act46WpfApplication.Utility.MultiLang
{
  /// <summary>
  /// The texts of this assembly as DeviceSearchViewModel and MergeFileWindowViewModel name them;
  /// the same lookup as global::MultiLang.ml.
  /// </summary>
  internal static class ml
  {
    public static string ml_string(int StringID, string Text)
    {
      return global::MultiLang.ml.ml_string(StringID, Text);
    }
  }
}
