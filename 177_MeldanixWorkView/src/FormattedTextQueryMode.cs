namespace Meldanix.WorkView
{
  /// <summary>
  /// Starts at 1, so a default-initialized field (0) holds neither mode.
  /// </summary>
  public enum FormattedTextQueryMode
  {
    FormattedText = 1,
    FormatLessText = 2,
  }
}
