using System;

namespace Meldanix.Core.FHIR.Logging
{
  /// <summary>
  /// Aids in the logging of issues from the meldanix fhir implementation
  /// </summary>
  public sealed class Issue : IIssue
  {
    /// <summary>
    /// Instantiablizes an issue for reporting
    /// </summary>
    /// <param name="severity"></param>
    /// <param name="type"></param>
    /// <param name="issueText"></param>
    /// <param name="exception"></param>
    /// <param name="fhirPath"></param>
    public Issue(IssueSeverity severity, IssueType type, string issueText, Exception exception, string fhirPath)
    {
      // Values are stored as given. Null text, exception or path is allowed.
      Severity = severity;
      Type = type;
      Text = issueText;
      Exception = exception;
      FhirPath = fhirPath;
    }

    /// <summary>
    /// Retrieves the severity of the issue
    /// </summary>
    public IssueSeverity Severity { get; }

    /// <summary>
    /// Retrieves the type of the issue
    /// </summary>
    public IssueType Type { get; }

    /// <summary>
    /// Retrieves the description of the issue
    /// </summary>
    public string Text { get; }

    /// <summary>
    /// Retrieves the exception that caused the issue
    /// </summary>
    public Exception Exception { get; }

    /// <summary>
    /// Retieves the fhir path of the exception
    /// </summary>
    public string FhirPath { get; }
  }
}
