namespace Meldanix.WorkView
{
  /// <summary>
  /// Starts at 1, so a default-initialized field (0) holds neither mode.
  /// </summary>
  public enum FormattedTextQueryMode
  {
    FormattedText = 1,
    FormatLessText = 2,

    // Names the callers use; no caller or data shows their numbers, so they take unused ones.
    DoNotSearchFormattedText = 3,
    DuplicateRequired = 4,
    IncludeFullText = 5,
    NoText = 6,
    PlainText = 7,
    STANDARD = 8,
  }
}
