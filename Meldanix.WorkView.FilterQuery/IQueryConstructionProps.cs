namespace Meldanix.WorkView.FilterQuery
{
  /// <summary>
  /// Options that control how query SQL is built.
  /// </summary>
  public interface IQueryConstructionProps
  {
    /// <summary>
    ///  Specifies formatted text handling. The choices are: IgnoreFormattedText (0), PlainTextOnly (1), and PlainTextAndFormattedText (2).
    /// </summary>
    FormattedTextQueryMode FormattedTextStyle { get; set; }
  }
}
