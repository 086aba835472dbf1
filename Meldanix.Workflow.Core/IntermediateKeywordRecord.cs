using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Collects keyword values for one keyword record type until they are written to a document as
    /// one record, holding at most one keyword per keyword type.
    /// </summary>
    internal class IntermediateKeywordRecord : IIntermediateKeywordRecord
    {
        private Meldanix.Common.Core.Keywords.KeywordRecordType _keywordRecordType;
        private Dictionary<Meldanix.Common.Core.Keywords.KeywordType, Meldanix.Common.Core.Keywords.Keyword> _keywordList = new Dictionary<Meldanix.Common.Core.Keywords.KeywordType, Meldanix.Common.Core.Keywords.Keyword>();

        /// <summary>
        /// Default constructor for IntermediateKeywordRecord
        /// </summary>
        /// <param name="keywordRecordType">The type of keyword this keyword record will represent.</param>
        public IntermediateKeywordRecord(Meldanix.Common.Core.Keywords.KeywordRecordType keywordRecordType)
        {
            Guard.DoNotVerify(keywordRecordType);
            _keywordRecordType = keywordRecordType;
        }

        /// <summary>
        /// The keyword record type this keyword record will represent.
        /// </summary>
        public Meldanix.Common.Core.Keywords.KeywordRecordType KeywordRecordType
        {
            get
            {
                return _keywordRecordType;
            }
        }

        /// <summary>
        /// True if the keyword record has keyword types already present add will succeed.
        /// </summary>
        public bool HasKeywordValues
        {
            get
            {
                return _keywordList.Count > 0;
            }
        }

        /// <summary>
        /// Return the IIntermediateKeywordRecordList being stored in the session for the calling script.
        /// </summary>
        /// <param name="session">Session to retrieve the value from.</param>
        /// <returns>IIntermediateKeywordRecordList</returns>
        public static IIntermediateKeywordRecordList GetIntermediateKeywordRecordList(Meldanix.ISession session)
        {
            Guard.DoNotVerify(session);
            var cache = ServiceProvider.GetRequiredService<ISessionCache>();
            return cache.GetIntermediateKeywordRecords(session);
        }

        /// <summary>
        /// Adds (a copy of) the keyword to this keyword record if the keyword record contains a
        /// keyword type matching the keyword parameter.  Only one keyword of a given keyword
        /// type may exist in the keyword record.  Calling this method a second time with a
        /// keyword of the same keyword type will replace the first keyword.
        /// </summary>
        /// <param name="keyword">The keyword to be added to this keyword record.</param>
        /// <returns>True if the keyword was added. False otherwise.</returns>
        public bool AddKeyword(Meldanix.Common.Core.Keywords.Keyword keyword)
        {
            Guard.DoNotVerify(keyword);

            // Only keyword types that belong to this record type are accepted; the lookup is by
            // ID, and the matched type from the record type becomes the dictionary key.
            Meldanix.Common.Core.Keywords.KeywordType keywordTypeOnKWR = _keywordRecordType.KeywordTypes.Find(keyword.KeywordType.ID);
            if (keywordTypeOnKWR != null)
            {
                // Assignment through the indexer replaces an earlier keyword of the same type
                // instead of throwing on a duplicate key.
                _keywordList[keywordTypeOnKWR] = keyword;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds this IKeywordRecord to the document.
        /// </summary>
        /// <param name="session">Session to have access the values from.</param>
        /// <param name="workItem">Work item to have access the values from.</param>
        /// <returns>True if one or more items were added to the property bag.  False is returned if no changes are made to the property bag.</returns>
        public bool AddKeywordRecordToDocument(Meldanix.ISession session, IWorkItemWithKeywords workItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(workItem);

            // An empty pending record is neither created nor attached, and the method returns
            // false without tracing.
            if (HasKeywordValues)
            {
                KeywordRecord r = _keywordRecordType.CreateKeywordRecord(session);
                foreach (var kvp in _keywordList)
                {
                    r.SetKeyword(kvp.Value);
                }

                workItem.AddKeywordRecord(r);
                // The values are listed in the trace with security masking applied, as
                // comma-separated text read back from the created record.
                StringBuilder kvbuilder = new StringBuilder();
                string vals = string.Empty;
                if (r != null)
                {
                    var first = true;

                    foreach (var kw in r.Keywords)
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            kvbuilder.Append(", ");
                        }
                        kvbuilder.AppendFormat("{0}", kw.LocalizedStringWithSecurityMasking);
                    }
                    vals = kvbuilder.ToString();
                }
                WorkflowTrace.GetWorkflowTrace(session).Write(
                    "Added keyword record of type {0}(#{1}) with values: {2}",
                    _keywordRecordType.NameLocalized,
                    _keywordRecordType.ID,
                    vals);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Empties the KeywordRecord of KeywordValues.
        /// </summary>
        public void ClearAllKeywordValues()
        {
            // Only the pending values are cleared; the record type stays, so the same instance can
            // gather a new set.
            _keywordList.Clear();
        }
    }
}
