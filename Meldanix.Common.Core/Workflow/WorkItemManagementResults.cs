using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The result of an add/move or remove work items operation.
    /// </summary>
    public class WorkItemManagementResults
    {
        private readonly List<string> _warnings = new List<string>();

        public WorkItemManagementResults()
        {
        }

        /// <summary>Reads the results from the element <see cref="ToElement"/> made.</summary>
        public WorkItemManagementResults(Element element)
        {
            ValidConfiguration = element.GetRequestProperty(nameof(ValidConfiguration), false);
            VerificationReportID = element.GetRequestProperty(nameof(VerificationReportID), 0L);
            string warnings = element.GetRequestProperty(nameof(Warnings), string.Empty);
            if (!string.IsNullOrEmpty(warnings))
            {
                _warnings.AddRange(warnings.Split('\n').Where(o => o.Length > 0));
            }
        }

        /// <summary>Gets or sets a value indicating whether the configuration could be carried out.</summary>
        public bool ValidConfiguration { get; set; }

        /// <summary>Gets or sets the document ID of the verification report, or 0.</summary>
        public long VerificationReportID { get; set; }

        /// <summary>Gets the warnings the operation gave.</summary>
        public List<string> Warnings => _warnings;

        /// <summary>Writes the results to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("WorkItemManagementResults");
            element[nameof(ValidConfiguration)] = ValidConfiguration;
            element[nameof(VerificationReportID)] = VerificationReportID;
            element[nameof(Warnings)] = string.Join("\n", _warnings);
            return element;
        }
    }
}
