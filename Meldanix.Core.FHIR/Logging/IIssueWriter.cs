using System;
using System.Collections.Generic;
using Microsoft.Owin.Logging;
using Meldanix.Core.FHIR;


namespace Meldanix.Core.FHIR.Logging
{
    /// <summary>
    /// Collects issues for one FHIR operation and logs each one through the OWIN logger that is
    /// passed in.
    /// </summary>
    public interface IIssueWriter
    {
        /// <summary>
        /// Returns the highest severity of all issues that have currently been generated using this
        /// IssueWriter.
        /// </summary>
        IssueSeverity HighestSeverity{ get; }

        /// <summary>
        ///  Adds a critical issue to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="issueType">The type of the issue to be added as defined in the FHIR specification.</param>
        /// <param name="resourceId">The resourceId the issue is meant to be associated to.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this error is associated.</param>
        void AddCriticalIssue(ILogger logger, FormattableString issueText, IssueType issueType, string resourceId = "", string fhirPath = "");

        /// <summary>
        ///  Adds a critical issue to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="issueType">The type of the issue to be added as defined in the FHIR specification.</param>
        /// <param name="exception">An exception related to the issue being created.</param>
        /// <param name="resourceId">The resourceId the issue is meant to be associated to.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this error is associated.</param>
        void AddCriticalIssue(ILogger logger, FormattableString issueText, IssueType issueType, Exception exception, string resourceId = "", string fhirPath = "");

        /// <summary>
        ///  Adds a non-critical error to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="issueType">The type of the issue to be added as defined in the FHIR specification.</param>
        /// <param name="resourceId">The resourceId the issue is meant to be associated to.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this error is associated.</param>
        void AddErrorIssue(ILogger logger, FormattableString issueText, IssueType issueType, string resourceId = "", string fhirPath = "");

        /// <summary>
        ///  Adds a non-critical error to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="issueType">The type of the issue to be added as defined in the FHIR specification.</param>
        /// <param name="exception">An exception related to the issue being created.</param>
        /// <param name="resourceId">The resourceId the issue is meant to be associated to.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this error is associated.</param>
        void AddErrorIssue(ILogger logger, FormattableString issueText, IssueType issueType, Exception exception, string resourceId = "", string fhirPath = "");

        /// <summary>
        ///  Adds a warning to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="issueType">The type of the issue to be added as defined in the FHIR specification.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this error is associated.</param>
        void AddWarningIssue(ILogger logger, FormattableString issueText, IssueType issueType, string fhirPath = "");

        /// <summary>
        ///  Adds a warning to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="issueType">The type of the issue to be added as defined in the FHIR specification.</param>
        /// <param name="exception">An exception related to the issue being created.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this error is associated.</param>
        void AddWarningIssue(ILogger logger, FormattableString issueText, IssueType issueType, Exception exception, string fhirPath = "");

        /// <summary>
        ///  Adds an informational issue to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this issue is associated.</param>
        void AddInformationalIssue(ILogger logger, FormattableString issueText, string fhirPath = "");

        /// <summary>
        ///  Adds an informational issue to the IssueWriter's collection.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">Issue text to be added to the issue and placed in the logs.</param>
        /// <param name="exception">An exception related to the issue being created.</param>
        /// <param name="fhirPath">The FHIR path of the element to which this issue is associated.</param>
        void AddInformationalIssue(ILogger logger, FormattableString issueText, Exception exception, string fhirPath = "");
        
        /// <summary>
        ///  Adds a verbose log line to the FHIR audit log.
        ///  
        ///  FOR FHIR SYSTEM AUDIT LOGS ONLY -- This value will not be returned with an issue return or response.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">The text of the verbose log line.</param>
        void LogVerbose(ILogger logger, FormattableString issueText);

        /// <summary>
        ///  Adds a verbose log line to the FHIR audit log.
        /// </summary>
        /// <param name="logger">Instance of a logger in all member functions so that the OWIN logging context carries through.</param>
        /// <param name="issueText">The text of the verbose log line.</param>
        /// <param name="exception">An exception related to the issue being created.</param>
        void LogVerbose(ILogger logger, FormattableString issueText, Exception exception=null);

        /// <summary>
        /// Returns all issues added to the IssueWriter as a collection of FHIRIssue objects.
        /// </summary>
        /// <param name="minimumIssueSeverity">Minimum severity of issues to return in entire collection.</param>
        IEnumerable<IIssue> GetIssues(IssueSeverity minimumIssueSeverity);

        /// <summary>
        /// Sets the current FHIR action identifier. This is used for logging purposes to help distinguish logs that are related to
        /// the same FHIR operation from each other.
        /// </summary>
        void SetFHIRActionId(FHIRAction action);
    }
}
