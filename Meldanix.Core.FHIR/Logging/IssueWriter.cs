/*
 * Collects the issues raised while handling a FHIR request, grouped by severity, and writes each
 * one to an OWIN logger as well. Critical and error issues that are not of the informational type
 * are also sent to the FHIR event log. Every public Add method checks the logger and then calls
 * one of two addIssue overloads: critical and error issues take the overload that also logs a FHIR
 * event, while warning and informational issues are only logged and stored. LogVerbose only writes
 * to the logger and stores nothing. SetFHIRActionId may be called once and supplies the action id
 * stamped on every later event.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common;
using Microsoft.Owin.Logging;
using static Meldanix.Core.FHIR.FHIREventLog;

namespace Meldanix.Core.FHIR.Logging
{
  /// <summary>
  /// Response Issue Writer.  This object gets added to the request packet,
  /// and can be used across the FHIR implementation to log messages and 
  /// create issues for FHIR operation responses.
  /// </summary>
  public sealed class IssueWriter : IIssueWriter
  {
    /// <summary>
    /// Issues are keyed by severity so that HighestSeverity only has to look at the keys. A key
    /// appears only after an issue of that severity has been created, because GetOrAdd runs after
    /// the creator returns.
    /// </summary>
    private readonly ConcurrentDictionary<IssueSeverity, ConcurrentBag<IIssue>> _issues;
    /// <summary>
    /// Factory that turns severity, type, formatted text, exception and FHIR path into an IIssue.
    /// If it throws, the failure is logged as critical and rethrown, and nothing is stored.
    /// </summary>
    private readonly Func<IssueSeverity, IssueType, string, Exception, string, IIssue> _issueCreator;
    private readonly IFHIREventlogProvider _eventlogProvider;
    /// <summary>
    /// Lazy, so the random id is made only when the first event is logged and is then reused for
    /// every event from this writer. The default Lazy mode lets only one thread run the factory.
    /// </summary>
    private readonly Lazy<long> _callerId;
    /// <summary>
    /// Keeps its default value until SetFHIRActionId runs, so any event logged before that carries
    /// the default action.
    /// </summary>
    private FHIRAction _fhirAction;
    private bool _frozen;

    #region Constructor

    /// <summary>
    /// Constructor.  Constructs a new instance of the <see cref="IssueWriter"/> class with the given <see cref="IIssue" /> creator.
    /// </summary>
    /// <param name="issueCreator"></param>
    /// <param name="eventlogProvider"></param>
    public IssueWriter(Func<IssueSeverity, IssueType, string, Exception, string, IIssue> issueCreator, IFHIREventlogProvider eventlogProvider)
    {
      Guard.VerifyArgumentNotNull(issueCreator, nameof(issueCreator));
      Guard.VerifyArgumentNotNull(eventlogProvider, nameof(eventlogProvider));

      _issueCreator = issueCreator;
      _issues = new ConcurrentDictionary<IssueSeverity, ConcurrentBag<IIssue>>();
      _eventlogProvider = eventlogProvider;
      _callerId = new Lazy<long>(() => createCallerId());
    }

    #endregion


    #region Properties

    /// <summary>
    /// This property returns the highest severity of issue that was logged across
    /// all messages.  Returns <see cref="IssueSeverity.Unknown" /> if no issues have been logged.
    /// </summary>
    public IssueSeverity HighestSeverity
    {
      get
      {
        var hasAnyIssues = EnumerableUtils.HasItems(_issues);
        // Max follows the declared order of IssueSeverity, so reordering that enum changes which
        // severity counts as highest. Max on no keys would throw, which is why the check comes
        // first.
        return hasAnyIssues ? _issues.Keys.Max() : IssueSeverity.Unknown;
      }
    }


    #endregion


    #region Public Methods

    /// <inheritdoc />
    public void AddCriticalIssue(ILogger logger,
      FormattableString issueText,
      IssueType issueType,
      string resourceId = null,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      // The resourceId is passed through so the event log entry can name the resource. A null here
      // replaces the empty-string default of addIssue.
      addIssue(logger, IssueSeverity.Critical, issueType, issueText, null, fhirPath, FHIRSubaction.CriticalIssue, resourceId);
    }

    /// <inheritdoc />
    public void AddCriticalIssue(ILogger logger,
      FormattableString issueText,
      IssueType issueType,
      Exception exception,
      string resourceId = null,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      addIssue(logger, IssueSeverity.Critical, issueType, issueText, exception, fhirPath, FHIRSubaction.CriticalIssue, resourceId);
    }

    /// <inheritdoc />
    public void AddErrorIssue(ILogger logger,
      FormattableString issueText,
      IssueType issueType,
      string resourceId = null,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      addIssue(logger, IssueSeverity.Error, issueType, issueText, null, fhirPath, FHIRSubaction.ErrorIssue, resourceId);
    }

    /// <inheritdoc />
    public void AddErrorIssue(ILogger logger,
      FormattableString issueText,
      IssueType issueType,
      Exception exception,
      string resourceId = null,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      addIssue(logger, IssueSeverity.Error, issueType, issueText, exception, fhirPath, FHIRSubaction.ErrorIssue, resourceId);
    }

    /// <inheritdoc />
    public void AddWarningIssue(ILogger logger,
      FormattableString issueText,
      IssueType issueType,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      // Warning and informational issues use the overload without a subaction, so they never reach
      // the FHIR event log.
      addIssue(logger, IssueSeverity.Warning, issueType, issueText, null, fhirPath);
    }

    /// <inheritdoc />
    public void AddWarningIssue(ILogger logger,
      FormattableString issueText,
      IssueType issueType,
      Exception exception,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      addIssue(logger, IssueSeverity.Warning, issueType, issueText, exception, fhirPath);
    }

    /// <inheritdoc />
    public void AddInformationalIssue(ILogger logger,
      FormattableString issueText,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      addIssue(logger, IssueSeverity.Info, IssueType.Informational, issueText, null, fhirPath);
    }

    /// <inheritdoc />
    public void AddInformationalIssue(ILogger logger,
      FormattableString issueText,
      Exception exception,
      string fhirPath = null)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      addIssue(logger, IssueSeverity.Info, IssueType.Informational, issueText, exception, fhirPath);
    }

    /// <inheritdoc />
    public void LogVerbose(ILogger logger, FormattableString issueText)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));

      // Verbose text is only written to the logger at debug level and is never stored, so
      // GetIssues never returns it.
      logIssue(logger, IssueSeverity.Verbose, issueText, null);
    }

    /// <inheritdoc />
    public void LogVerbose(ILogger logger, FormattableString issueText, Exception exception)
    {
      Guard.VerifyArgumentNotNull(logger, nameof(logger));
      
      logIssue(logger, IssueSeverity.Verbose, issueText, exception);
    }

    /// <inheritdoc />
    public IEnumerable<IIssue> GetIssues(IssueSeverity minimumIssueSeverity)
    {
      var foundIssues = new List<IIssue>();

      // The issues are copied into a fresh list, so callers get a snapshot and issues added later
      // do not appear in it. The order within and across severities is not defined, since neither
      // concurrent collection orders its enumeration.
      foundIssues.AddRange(_issues
                          .Where(i => i.Key >= minimumIssueSeverity)
                          .SelectMany(kvp => kvp.Value));

      return foundIssues;
    }

    /// <inheritdoc />
    public void SetFHIRActionId(FHIRAction action) 
    {
      // A second call throws, so the action id stamped on events cannot change once it is set.
      if (_frozen)
        throw new InvalidOperationException("FHIRAction value was already set.");

      _fhirAction = action;
      _frozen = true;
    }

    #endregion


    #region Private Methods

    private void addIssue(ILogger logger,
                          IssueSeverity severity,
                          IssueType type,
                          FormattableString text,
                          Exception exception,
                          string fhirPath,
                          FHIRSubaction subaction,
                          string resourceId = "")
    {
      // The issue is written to the logger first, so the message is logged even if creating or
      // storing the issue fails afterwards.
      logIssue(logger, severity, text, exception);

      // The event log gets the text formatted directly. The stored issue gets the result of
      // formatSafe, which falls back to an empty string if formatting fails.
      var messageText = text?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
      try
      {
        var issue = _issueCreator(severity, type, formatSafe(text, logger), exception, fhirPath);
        // GetOrAdd allocates a new bag on every call, but when the key already exists the stored
        // bag is returned and the new one is dropped. Concurrent adds of the same severity
        // therefore land in the same bag.
        _issues.GetOrAdd(severity, new ConcurrentBag<IIssue>()).Add(issue);
        // Issues of the Informational type are stored but skip the event log, even at critical or
        // error severity.
        if (type != IssueType.Informational)
        {
          logFHIREvent(messageText, subaction, resourceId);
        }
      }
      catch (Exception exp)
      {
        logIssue(logger, IssueSeverity.Critical, $"Failed to add issue to collection.", exp);
        // The original exception is rethrown after logging, so the caller still sees the failure.
        throw;
      }
    }

    private void addIssue(ILogger logger,
                          IssueSeverity severity,
                          IssueType type,
                          FormattableString text,
                          Exception exception,
                          string fhirPath)
    {
      logIssue(logger, severity, text, exception);

      try
      {
        var issue = _issueCreator(severity, type, formatSafe(text, logger), exception, fhirPath);
        _issues.GetOrAdd(severity, new ConcurrentBag<IIssue>()).Add(issue);
      }
      catch (Exception exp)
      {
        logIssue(logger, IssueSeverity.Critical, $"Failed to add issue to collection.", exp);
        throw;
      }
    }

    private static string formatSafe(FormattableString message, ILogger logger)
    {
      try
      {
        // A null message yields an empty string. Formatting uses the invariant culture, so the
        // stored text does not depend on the server's locale.
        return message?.ToString(CultureInfo.InvariantCulture) ?? string.Empty;
      }
      catch (Exception exp)
      {
        logIssue(logger, IssueSeverity.Critical, $"Failed to format string", exp);
        return string.Empty;
      }
    }

    private static void logIssue(ILogger logger, IssueSeverity severity, FormattableString issueText, Exception exception)
    {
      // Severities without a case, such as Unknown, are not written to the logger at all.
      switch (severity)
      {
        case IssueSeverity.Critical:
          logger.WriteCriticalFormattable(issueText, exception);
          break;

        case IssueSeverity.Error:
          logger.WriteErrorFormattable(issueText, exception);
          break;

        case IssueSeverity.Warning:
          logger.WriteWarningFormattable(issueText, exception);
          break;

        case IssueSeverity.Info:
          logger.WriteInfoFormattable(issueText, exception);
          break;

        case IssueSeverity.Verbose:
          logger.WriteDebugFormattable(issueText, exception);
          break;
      }
    }

    private void logFHIREvent(string messageText, FHIRSubaction subaction, string resourceid = "")
    {
      // ClientEndpoint, CallerId and CallerType are filled with placeholder values, as the inline
      // notes say. UserId is read from the provider at the moment of each event.
      var eventBuilder = new EventLogBuilder()
      {
        UserId = _eventlogProvider.UserId,
        ActionId = _fhirAction,
        SubactionId = subaction,
        ResourceId = resourceid,
        MessageText = messageText.ToString(),
        ClientEndpoint = string.Empty, // Unknown
        CallerId = _callerId.Value, // Cookie not available
        CallerType = 0 // Unknown
      };
      _eventlogProvider.LogFHIREvent(eventBuilder);
    }

    /// <summary>
    /// An implementation that creates a caller id from 31 bits of a random number.
    /// By masking off the sign bit the value has possible values in the range
    /// 0..2147483647.
    /// </summary>
    /// <returns>A new caller id in the range of 0..2147483647.</returns>
    private static long createCallerId()
    {
      using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
      {
        var randomArray = new byte[4];
        rng.GetBytes(randomArray);
        // Masking with int.MaxValue clears the sign bit. For example, if the four bytes read as -5
        // (0xFFFFFFFB), the result is 0x7FFFFFFB, which is 2147483643.
        return BitConverter.ToInt32(randomArray, 0) & int.MaxValue;
      }
    }

    #endregion
  }
}
