/*
 * Represents one work item found in a rule-based queue. The queue id and name are passed to the
 * base with a fixed item kind, and this type adds the content number, content class and content
 * type. Equality and hashing cover all six values, so a set of these items drops exact duplicates
 * but keeps different work items of the same queue apart.
 */
namespace Meldanix.Workflow.Cca.SystemIssues.RuleBasedLBAssignments
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Meldanix.Workflow.Cca.Data.Enumerations;

    internal class WorkItemInRuleBasedQueue : ItemIdAndName
    {
        /// <summary>
        /// When omitted, contentClassId defaults to 0 and workItemType defaults to Document.
        /// </summary>
        public WorkItemInRuleBasedQueue(long queueId, string queueName, long contentNum, long contentClassId = 0,
            WorkItemContentType workItemType = WorkItemContentType.Document)
        : base(queueId, queueName, ItemKind.WorkItemInRuleBasedQueue)
        {
            this.ContentNum = contentNum;
            this.ContentClassId = contentClassId;
            this.WorkItemType = workItemType;
        }

        public long ContentNum { get; }

        public long ContentClassId { get; }

        public WorkItemContentType WorkItemType { get; }

        /// <summary>
        /// Shows only the content number and class; for example, ContentNum 42 with ContentClassId
        /// 7 gives " - #42 (#7)", and an omitted class shows as "(#0)".
        /// </summary>
        public override string ReportEntry => string.Format(" - #{0} (#{1})", this.ContentNum, this.ContentClassId);

        /// <summary>
        /// Hashes the same six values that Equals compares, so equal items always share a hash
        /// code; the attribute only silences an analyzer warning.
        /// </summary>
        [SuppressMessage("ReSharper", "NonReadonlyMemberInGetHashCode", Justification="These are never altered.")]
        public override int GetHashCode() => HashCode.Combine(this.Id, this.Name, this.Kind, this.ContentNum, this.ContentClassId, this.WorkItemType);

        public override bool Equals(object obj) => obj is WorkItemInRuleBasedQueue item
            && this.Equals(item);

        public bool Equals(WorkItemInRuleBasedQueue other)
        {
            if (other is null)
            {
                return false;
            }

            // && binds tighter than ||, so this is true for the same reference or when every field
            // matches, with the name compared ordinally and so case-sensitively.
            return ReferenceEquals(this, other)
                || this.Id == other.Id
                && string.Equals(this.Name, other.Name, StringComparison.Ordinal)
                && this.Kind == other.Kind
                && this.ContentNum == other.ContentNum
                && this.ContentClassId == other.ContentClassId
                && this.WorkItemType == other.WorkItemType;
        }

        /// <summary>
        /// Two nulls compare equal and a single null compares unequal; otherwise field equality
        /// decides, and != is its exact negation.
        /// </summary>
        public static bool operator ==(WorkItemInRuleBasedQueue left, WorkItemInRuleBasedQueue right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (left is null || right is null)
            {
                return false;
            }

            return left.Equals(right);
        }

        public static bool operator !=(WorkItemInRuleBasedQueue left, WorkItemInRuleBasedQueue right) => !(left == right);

        public override string ToString() => $"Work item #{this.ContentNum} (class: {this.ContentClassId}) in queue [{this.Id}] {this.Name} ({this.Kind})";
    }
}
