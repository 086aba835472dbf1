/*
 * Turns the state's query records into RecordQueryElement objects. A dynamic folder may replace
 * the record list and force DISTINCT, unless a static folder takes precedence, just as in the
 * keyword builder. Consecutive records of the same keyword group joined by Or share one element.
 * Tags continue from the counts the keyword builder left in the shared "recordInstances"
 * dictionary, which this builder reads but does not change.
 */
using System;
using Meldanix.Common;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    internal class RecordQueryElementBuilder : IQueryElementBuilder
    {
        public Boolean Build(Session session, QueryClauseDescription desc, QueryState state, QueryGeneratorState generatorState, QueryElementSet queryElements)
        {
            var recordInstances = generatorState.GetItem<Dictionary<KeywordRecordType, long>>("recordInstances");
            if (recordInstances == null)
            {
                recordInstances = new Dictionary<KeywordRecordType, long>();
                generatorState.SetItem("recordInstances", recordInstances);
            }
      
            //These are the keywords the user wants to search on
            IList<QueryRecord> queryRecords = state.QueryRecords;

            DocumentQuery.FolderFilterFlags flags = state.GetItem<DocumentQuery.FolderFilterFlags>("folderflags");
            Boolean hasStatic = false;
            if (flags.IsFlagSet(DocumentQuery.FolderFilterFlags.Dynamic) && flags.IsFlagSet(DocumentQuery.FolderFilterFlags.Static))
            {
                foreach (IQueryElement element in desc.CustomElements)
                {
                    StaticFolderQueryElement sfolder = element as StaticFolderQueryElement;
                    if (sfolder != null)
                    {
                        hasStatic = true;
                        break;
                    }
                }
            }

            if (!hasStatic)
            {
                DynamicFolderQueryElement folder = null;
                foreach (IQueryElement element in desc.CustomElements)
                {
                    folder = element as DynamicFolderQueryElement;
                    if (folder != null)
                    {
                        break;
                    }
                }
                if (folder != null)
                {
                    Boolean sameStorage = false;
                    queryRecords = folder.InsertKeywordRecords(session, state, out sameStorage);
                    if (sameStorage)
                    {
                        generatorState.Options = generatorState.Options.SetFlag(QueryGeneratorOptions.Distinct, true);
                    }
                }
            }
            RecordQueryElement element1 = null;
            QueryRecord previousQueryRecord = null;
            long count = 0;
            foreach (QueryRecord key in queryRecords)
            {
                // If we have a dynamic, we need to remove any keyword records that are not part of the folder, because of security..
                // .. It's OK if we just leave them in because security will never be set if the
                // user is not allowed to see that value
                if (desc.Context == null || desc.Context.KeywordRecordTypes.Find(key.KeywordGroup.ID) != null)
                {

                    // A new element starts at the first record, on a change of group, or when the
                    // previous record's relation is not Or. For example, records A (Or), A (And),
                    // A yield two elements: the first holds the first two records and the second
                    // holds the third.
                    if(previousQueryRecord == null || previousQueryRecord.KeywordGroup.ID != key.KeywordGroup.ID || previousQueryRecord.Relation != KeywordRelation.Or)
                    {
                        element1 = new RecordQueryElement(key.QueryType, key.KeywordGroup, session);

                        // If the keyword builder left recordInstances[A] = 1, the first group-A
                        // element gets tag "1" and the next consecutive one gets "2". With no
                        // entry the tags start at "0".
                        if (previousQueryRecord != null && previousQueryRecord.KeywordGroup.ID == key.KeywordGroup.ID)
                        {
                            count++;
                            element1.Tag = count.ToString();
                        }
                        else if (recordInstances.TryGetValue(key.KeywordGroup, out count))
                        {
                            element1.Tag = count.ToString();
                        }
                        else
                        {
                            count = 0;
                            element1.Tag = count.ToString();
                        }

                        queryElements.Add(element1);
                    }

                    // element1 is never null here, because the first record that passes always
                    // creates an element.
                    element1.AddRecord(key);

                    // Updated only for records that pass the filter, so a skipped record does not
                    // break an Or run.
                    previousQueryRecord = key;
                }
            }
            return false;
        }
    }
}
