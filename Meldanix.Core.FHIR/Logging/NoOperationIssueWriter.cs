using Microsoft.Owin.Logging;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Logging
{
  /// <summary>
  /// No operation implementation of the <see cref="IIssueWriter"/>. Does not
  /// cache any log messages.  If a context logger is not available, this will be
  /// used to reduce resource overhead.
  /// </summary>
  public sealed class NoOperationIssueWriter : IIssueWriter
  {
    /// <summary>
    /// Constructor.  Constructs a new instance of the <see cref="NoOperationIssueWriter"/> class.
    /// </summary>
    public NoOperationIssueWriter() { }

    /// <summary>
    /// Returns <see cref="IssueSeverity.Unknown"/>, as no issues are cached.
    /// </summary>
    public IssueSeverity HighestSeverity => IssueSeverity.Unknown;

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="issueType"></param>
    /// <param name="resourceId"></param>
    /// <param name="fhirPath"></param>
    public void AddCriticalIssue(ILogger logger, FormattableString issueText, IssueType issueType, string resourceId = "", string fhirPath = "") { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="issueType"></param>
    /// <param name="exception"></param>
    /// <param name="resourceId"></param>
    /// <param name="fhirPath"></param>
    public void AddCriticalIssue(ILogger logger, FormattableString issueText, IssueType issueType, Exception exception, string resourceId = "", string fhirPath = "") { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="issueType"></param>
    /// <param name="resourceId"></param>
    /// <param name="fhirPath"></param>
    public void AddErrorIssue(ILogger logger, FormattableString issueText, IssueType issueType, string resourceId = "", string fhirPath = "") { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="issueType"></param>
    /// <param name="exception"></param>
    /// <param name="resourceId"></param>
    /// <param name="fhirPath"></param>
    public void AddErrorIssue(ILogger logger, FormattableString issueText, IssueType issueType, Exception exception, string resourceId = "", string fhirPath = "") { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="fhirPath"></param>
    public void AddInformationalIssue(ILogger logger, FormattableString issueText, string fhirPath = "") { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="exception"></param>
    /// <param name="fhirPath"></param>
    public void AddInformationalIssue(ILogger logger, FormattableString issueText, Exception exception, string fhirPath = "") { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="issueType"></param>
    /// <param name="fhirPath"></param>
    public void AddWarningIssue(ILogger logger, FormattableString issueText, IssueType issueType, string fhirPath = "") { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="issueType"></param>
    /// <param name="exception"></param>
    /// <param name="fhirPath"></param>
    public void AddWarningIssue(ILogger logger, FormattableString issueText, IssueType issueType, Exception exception, string fhirPath = "") { }

    /// <summary>
    /// Returns an empty list.
    /// </summary>
    /// <param name="minimumIssueSeverity"></param>
    /// <returns></returns>
    public IEnumerable<IIssue> GetIssues(IssueSeverity minimumIssueSeverity) { return new List<IIssue>(); }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    public void LogVerbose(ILogger logger, FormattableString issueText) { }

    /// <summary>
    /// Empty implementation, does nothing.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="issueText"></param>
    /// <param name="exception"></param>
    public void LogVerbose(ILogger logger, FormattableString issueText, Exception exception = null) { }

    /// <summary>
    /// Empty implmentation, does nothing.
    /// </summary>
    /// <param name="action"></param>
    public void SetFHIRActionId(FHIRAction action) { }
  }
}
