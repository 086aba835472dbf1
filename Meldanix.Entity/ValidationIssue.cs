/*
 * Collects validation issues, each a type plus a message, in a list that also carries success and
 * update-conflict status. Per-type counts are worked out on each read by scanning the list. The
 * list converts to an Element holding one child per issue with the counts and success flag, or to
 * text with one line per issue.
 */
using Meldanix.Entity;
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    public class ValidationIssue
    {
        public ValidationIssue(ValidationIssueType type, string message)
        {
            IssueType = type;
            Message = message;
        }

        public ValidationIssueType IssueType { get; set; }
        public string Message { get; set; }
        public Meldanix.Types.Element ToElement()
        {
            // Type is stored as the enum member's name text, not its number.
            Meldanix.Types.Element result = new Meldanix.Types.Element("issue");
            result["Type"] = IssueType.ToString();
            result["Message"] = Message;
            return result;
        }

    }

    public class ValidationIssueList : List<ValidationIssue>
    {
        public bool OperationSucceeded { get; set; }
        public bool UpdateConflictEncountered { get; set; }
        public long ErrorCount
        {
            get
            {
                return countByType(ValidationIssueType.Error);
            }
        }
        public long WarningCount
        {
            get
            {
                return countByType(ValidationIssueType.Warning);
            }
        }
        public long ConfirmationCount
        {
            get
            {
                return countByType(ValidationIssueType.ConfirmationNeeded);
            }
        }

        /// <summary>
        /// Each count property makes one full pass over the list; an empty list gives zero.
        /// </summary>
        private long countByType(ValidationIssueType type)
        {
            long result = 0;
            foreach (ValidationIssue issue in this)
                if (issue.IssueType == type)
                    result++;
            return result;
        }

        public Meldanix.Types.Element UpdateConflictDetails { get; set; }

        /// <summary>
        /// Declared with new, so it hides List's ToString; a call through an object or
        /// List&lt;ValidationIssue&gt; reference gets the base result.
        /// </summary>
        public new string ToString()
        {
            // Sixteen characters per issue is only a starting capacity; the builder grows as
            // needed.
            StringBuilder sb = new StringBuilder(this.Count * 16);

            foreach (ValidationIssue issue in this)
                sb.AppendFormat("{0}: {1}\r\n", issue.IssueType.ToString(), issue.Message);

            return sb.ToString();
        }

        public ValidationIssueList() { }

        public Meldanix.Types.Element ToElement()
        {
            Meldanix.Types.Element result = new Meldanix.Types.Element("ItemIssues");
            Meldanix.Types.ElementList issueList = new Meldanix.Types.ElementList("Issues");
            foreach (var issue in this)
            {
                issueList.Add(issue.ToElement());
            }
            // The Issues list goes under the ValidationIssueList key; the update-conflict
            // properties are not written.
            result["ValidationIssueList"] = issueList;
            result["WarningCount"] = WarningCount;
            result["ErrorCount"] = ErrorCount;
            result["ConfirmationCount"] = ConfirmationCount;
            result["OperationSucceeded"] = OperationSucceeded;
            return result;
        }

        public void RemoveConfirmations()
        {
            // Matches are gathered first because removing from the list during its own foreach
            // throws InvalidOperationException.
            List<ValidationIssue> confirmationIssues = new List<ValidationIssue>();

            foreach (ValidationIssue issue in this)
            {
                if (issue.IssueType == ValidationIssueType.ConfirmationNeeded)
                    confirmationIssues.Add(issue);
            }

            foreach (ValidationIssue issue in confirmationIssues)
                this.Remove(issue);
        }
    }
}
