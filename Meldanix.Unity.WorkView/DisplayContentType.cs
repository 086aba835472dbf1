namespace Meldanix.Unity.WorkView
{
  /// <summary>
  /// Used when generating WorkView content for display.  While this is exposed for unit testing purposes, you should not use it in your flavor.
  /// </summary>
  public enum DisplayContentType : long
  {
    /// <summary>String contents to render.</summary>
    Text,

    /// <summary>Raw HTML to render.</summary>
    HTML,

    /// <summary>Render as an Excel file.</summary>
    MicrosoftExcel,

    /// <summary>Render as a Word file.</summary>
    MicrosoftWord,
  }
}
