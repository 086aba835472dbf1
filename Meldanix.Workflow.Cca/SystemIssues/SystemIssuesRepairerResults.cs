/*
 * Holds the outcome of one run: the report text and its document id, the items found or repaired,
 * the scopes used, and the find-only flag.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.SystemIssues
{
    internal class SystemIssuesRepairerResults
    {
        /// <summary>
        /// SystemIssuesRepairer sets this to false.
        /// </summary>
        public bool FindOnly { get; set; }

        public String Report { get; set; }

        public Int64 ReportDocumentId { get; set; }

        public HashSet<ItemIdAndName> ItemsFoundOrRepaired { get; set; }

        public RepairScopes Scopes { get; set; }
    }
}
