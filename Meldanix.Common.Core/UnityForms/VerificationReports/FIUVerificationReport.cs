using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Core.UnityForms.VerificationReports
{
    /// <summary>
    /// The report of a form instance update run: the instances updated to each revision and the
    /// errors met. It is written as text and stored as a document.
    /// </summary>
    public class FIUVerificationReport
    {
        private readonly SortedDictionary<long, long> _updatesByRevision = new SortedDictionary<long, long>();
        private readonly List<string> _errors = new List<string>();
        private FIUParameters _parameters;
        private bool _ended;

        /// <summary>The name of the run; the stored report's description keyword.</summary>
        public string ProcessName { get; set; }

        /// <summary>The user who ran the update.</summary>
        public string UserName { get; set; }

        /// <summary>Starts the report of an update with the specified parameters.</summary>
        public static FIUVerificationReport StartReport(FIUParameters parameters)
        {
            return new FIUVerificationReport
            {
                _parameters = parameters,
                ProcessName = string.Format("Form Instance Update of template {0} revision {1}",
                    parameters.TemplateID, parameters.SourceRevisionID)
            };
        }

        /// <summary>Counts one instance updated to the specified revision.</summary>
        public void AddSuccessfulUpdate(long destinationRevisionID)
        {
            long count;
            _updatesByRevision.TryGetValue(destinationRevisionID, out count);
            _updatesByRevision[destinationRevisionID] = count + 1;
        }

        /// <summary>Adds an error that concerns the whole run.</summary>
        public void AddErrorToReportSummary(string message)
        {
            _errors.Add(message);
        }

        /// <summary>Adds the failure of one instance's update.</summary>
        public void AddErrorToReportSummary(long itemnum, long templateID, long sourceRevisionID, long destinationRevisionID)
        {
            _errors.Add(string.Format("Form {0} of template {1} could not be updated from revision {2} to revision {3}.",
                itemnum, templateID, sourceRevisionID, destinationRevisionID));
        }

        /// <summary>Ends the report; what is written after this is the run's outcome.</summary>
        public void EndReport()
        {
            _ended = true;
        }

        /// <summary>Writes the report as text.</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="reportDate">The date the report is written on.</param>
        public void WriteTo(StreamWriter writer, DateTime reportDate)
        {
            writer.WriteLine(ProcessName);
            writer.WriteLine("Date: {0}", reportDate);
            writer.WriteLine("User: {0}", UserName);
            if (_parameters != null)
            {
                writer.WriteLine("Update type: {0}", _parameters.UpdateType);
            }
            if (!_ended)
            {
                writer.WriteLine("The update has not ended.");
            }
            writer.WriteLine();
            long updated = 0;
            foreach (KeyValuePair<long, long> entry in _updatesByRevision)
            {
                writer.WriteLine("Forms updated to revision {0}: {1}", entry.Key, entry.Value);
                updated += entry.Value;
            }
            writer.WriteLine("Forms updated: {0}", updated);
            writer.WriteLine("Errors: {0}", _errors.Count);
            foreach (string error in _errors)
            {
                writer.WriteLine(error);
            }
        }
    }
}
