/*
 * Lists the values a cascading keyword dataset allows for a form field at the field's level in the
 * hierarchy. GetDatasetValuesCore asks GetCascadingDataSetValues for matching nodes, keeps the
 * non-blank ones as localized strings, and flags whether any raw value equals the search term.
 * GetCascadingDataSetValues picks the parent node from the parent values or the keyword type's
 * level, and may fall back to GetAllNodesAtKeywordTypeLevel. The session, document type ID, parent
 * values and level flag are fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms;

namespace Meldanix.Core.Forms
{
    internal class CascadingDatasetValueProvider : KeywordDatasetValueProviderBase
    {
        private readonly Session _session;
        private readonly long _docTypeID;
        /// <summary>
        /// Values already chosen in the levels above this field, used to navigate to the parent
        /// node; may be empty.
        /// </summary>
        private readonly List<string> _parentValues;
        /// <summary>
        /// When no parent node can be resolved, true returns every node at this keyword type's
        /// level instead of searching the dataset root.
        /// </summary>
        private readonly bool _retrieveChildrenAtLevel;

        public CascadingDatasetValueProvider(Session session, FormField field, KeywordType keywordType, long docTypeID, List<string> parentValues, bool retrieveChildrenAtLevel)
            : base(field, keywordType)
        {
            _session = session;
            _docTypeID = docTypeID;
            _parentValues = parentValues;
            _retrieveChildrenAtLevel = retrieveChildrenAtLevel;
        }

        protected override GetDatasetValuesResult GetDatasetValuesCore(string searchTerm)
        {
            IEnumerable<CascadingDataSetNode> nodes = GetCascadingDataSetValues(Field, _parentValues, _docTypeID, searchTerm);
            var retVal = new GetDatasetValuesResult();
            bool hasDatasetValue = false;

            foreach (CascadingDataSetNode node in nodes)
            {
                if (!node.Keyword.IsBlank)
                {
                    if (!hasDatasetValue)
                    {
                        // Only the first exact match matters, so once one is found later nodes are
                        // still added but no longer compared.
                        hasDatasetValue = searchTerm.Equals(node.Keyword.RawValue.ToString(), StringComparison.CurrentCultureIgnoreCase);
                    }

                    retVal.Values.Add(node.Keyword.GetLocalizedString());
                }
            }

            retVal.SearchTermIsExactMatch = hasDatasetValue;
            return retVal;
        }

        private IEnumerable<CascadingDataSetNode> GetCascadingDataSetValues(FormField field, List<string> parentValues, long docTypeID, string searchTerm)
        {
            Meldanix.Core.DocumentType documentType = Meldanix.Core.DocumentType.FromID(_session, docTypeID);
            // The field's source parameter holds the keyword type ID as text, so the field must be
            // a DataFormField whose parameter parses as a long.
            long keywordTypeID = Convert.ToInt64(((DataFormField)field).FieldSourceParameter);
            Meldanix.Common.Core.Keywords.KeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(_session.DataSourceName, keywordTypeID);
            IEnumerable<CascadingDataSetNode> nodes = new CascadingDataSetNodes();

            // A value of zero or less means the document type has no cascading dataset for this
            // keyword type, and an empty node list is returned.
            long cascadingDataSetID = documentType.CascadingDataSetInfos.GetCascadingDataSetID(keywordType);
            if (cascadingDataSetID <= 0)
            {
                return nodes;
            }

            CascadingDataSet cascadingDataSet = CascadingDataSet.GetCascadingDataSet(_session.DataSourceName, cascadingDataSetID);
            // -1 means no parent node yet; 0 is used when the keyword type is the first level, so
            // its children are the dataset's top entries.
            long? parentNodeID = -1;
            if (cascadingDataSet.KeywordTypeInfo.First().KeywordType == keywordType)
            {
                parentNodeID = 0;
            }

            // Parent values override the level-based choice, even for the first level. If
            // NavigateToNode returns null, the lifted comparison below is false, so the fallbacks
            // run.
            if (parentValues.HasItems())
            {
                parentNodeID = cascadingDataSet.NavigateToNode(_session, parentValues);
            }

            if (parentNodeID > -1)
            {
                Keyword keyword = Meldanix.Common.Core.Keywords.KeywordType.FromID(_session.DataSourceName, keywordTypeID).CreateKeyword(_session);
                keyword.SetLocalizedString(searchTerm);
                // The keyword carries the search term, so only children of the resolved parent
                // that match it are returned.
                return cascadingDataSet.GetChildrenOfParent(_session, parentNodeID.Value, keyword);
            }

            if (_retrieveChildrenAtLevel)
            {
                return GetAllNodesAtKeywordTypeLevel(cascadingDataSet, keywordType);
            }

            // With no parent and no level lookup, the search term is applied to the root keyword
            // type, and children of node -1 are returned.
            Keyword rootKeyword = cascadingDataSet.KeywordTypeInfo.First().KeywordType.CreateKeyword(_session);
            rootKeyword.SetLocalizedString(searchTerm);
            return cascadingDataSet.GetChildrenOfParent(_session, -1, rootKeyword);
        }

        /// <summary>
        /// Runs lazily as an iterator, so the dataset is only expanded when the caller enumerates
        /// the result.
        /// </summary>
        private IEnumerable<CascadingDataSetNode> GetAllNodesAtKeywordTypeLevel(CascadingDataSet cds, Meldanix.Common.Core.Keywords.KeywordType keywordType)
        {
            long level = -1;
            // Every entry is checked, so if the keyword type appears more than once, its last
            // level wins; -1 means it was not found and nothing is yielded.
            foreach (CdsKeywordTypeInfo info in cds.KeywordTypeInfo)
            {
                if (info.KeywordType.ID == keywordType.ID)
                {
                    level = info.Level;
                }
            }

            if (level > -1)
            {
                foreach (CascadingDataSetNode node in cds.ExpandData(_session))
                {
                    if (node.Level == level)
                    {
                        yield return node;
                    }

                    // Stopping at the first deeper node relies on ExpandData listing nodes in
                    // ascending level order.
                    if (node.Level > level)
                    {
                        break;
                    }
                }
            }
        }
    }
}
