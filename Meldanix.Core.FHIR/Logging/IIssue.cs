using System;
using Meldanix.Core.FHIR;


namespace Meldanix.Core.FHIR.Logging
{
    /// <summary>
    /// One reported problem: its severity, FHIR issue type, text, optional exception and the
    /// element path.
    /// </summary>
    public interface IIssue
    {
        /// <summary>
        /// The severity with which this issue should be treated.
        /// </summary>
        IssueSeverity Severity { get; }

        /// <summary>
        /// The FHIR specification type of the issue. 
        /// </summary>
        IssueType Type { get; }

        /// <summary>
        /// Details about exactly the problem this is.
        /// </summary>
        string Text { get; }

         /// <summary>
         /// If there was an exception associated with this issue, it will be embedded here.
         /// </summary>
        Exception Exception { get; }

        /// <summary>
        /// Denotes the element with which this error/issue/verbose log line is associated within the Resource.
        /// </summary>
        string FhirPath { get; }
    }
}
