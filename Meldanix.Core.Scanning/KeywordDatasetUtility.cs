using System.Collections.Generic;
using Meldanix.Core.Scanning;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Utility Methods for Keywords with datasets
    /// </summary>
    public static class KeywordDatasetUtility
    {
        /// <summary>
        /// Returns list of keywords that can be used based on the keytypeID and the value of the keyword configured.
        /// Eg. if the KWT value of City refers to  dataset, hierarchy, etc, return a list of cities
        /// to populate the possible values in the manual validation or indexing plugin.
        /// The UseDataset flag is passed as the search space dataset param for the search.
        /// </summary>
        public static IEnumerable<string> ProcessKeywordDataSet(Session session, Meldanix.Types.ElementList parentElements, 
            long keytypeID, long itemtypenum, string searchvalue, bool UseDataset)
        {
            var valuelist = new List<string>();
            // Set once the dataset holding keytypeID is found; it ends both loops and picks the
            // cascading branch below.
            bool stop = false; //stop when we find a match..
            //set up datasets...
            var elements = new List<string>();
            var doctype = Meldanix.Core.DocumentType.GetDocumentTypes(session.DataSourceName).Find(itemtypenum);
            long dataSetID = 0;
            if (doctype != null)
            {
                foreach (var cds in Meldanix.Core.CascadingDataSet.ForDocumentType(doctype))
                {
                    // Each dataset collects its own chain of parent values, so values from an
                    // earlier dataset must not carry over.
                    elements.Clear();
                    foreach (var kwt in cds.KeywordTypeInfo)
                    {
                        // Keyword types before the target one in a dataset act as its parents; the
                        // target itself ends the walk.
                        if (kwt.KeywordType.ID == keytypeID)
                        {
                            stop = true;
                            dataSetID = cds.CascadingDataSet.ID;
                            break;
                        }
                        else
                        {
                            var els = parentElements.FindByProperty("Id", kwt.KeywordType.ID.ToString());
                            // A parent keyword that is missing or present more than once makes the
                            // path ambiguous, so an empty list is returned at once and no other
                            // dataset is tried.
                            if (els.Count != 1)
                                return valuelist;
                            else
                                elements.Add(els[0].Properties["Value"].ToString());
                        }
                    }
                    if (stop) break;
                }
            }

            // Cascading branch: navigate down the parent values, then list the children that match
            // searchvalue.
            if (stop)
            {
                var dataset = Meldanix.Core.CascadingDataSet.GetCascadingDataSet(session.DataSourceName, dataSetID);
                Meldanix.Core.CascadingDataSetNodes nodes = null;
                // elements holds parent values in dataset order, for example "US", "Ohio" when the
                // target is City.
                var nodeid = dataset.NavigateToNode(session, elements);
                
                if (nodeid != null)
                {
                    var kt = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keytypeID);
                    if (kt != null)
                    {
                        // The search value goes through a keyword of the target type so it is
                        // parsed the way that type expects.
                        var kw = kt.CreateKeyword((ISession)session);
                        kw.SetLocalizedString(searchvalue);

                        nodes = dataset.GetChildrenOfParent(session, (long)nodeid, kw);
                    }
                }

                if (nodes != null)
                {
                    foreach (Meldanix.Core.CascadingDataSetNode csc in nodes)
                    {
                        valuelist.Add(csc.Keyword.Value.ToString());
                    }
                }
            }
            else
            {
                // No dataset holds this keyword type, so a plain keyword query gives the values
                // instead.
                var outputkeyword = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(session.DataSourceName).Find(keytypeID);
                if (outputkeyword != null)
                {
                    var keyquery = new Meldanix.Core.KeywordQuery(session);
                    keyquery.SetKeywordType(outputkeyword);
                    keyquery.Value = searchvalue;
                    keyquery.UseDataSet = UseDataset;

                    using (var keyresults = keyquery.Execute())
                    {
                        foreach (Meldanix.Common.Core.Keywords.Keyword outkey in keyresults)
                        {
                            valuelist.Add(outkey.GetLocalizedString());
                        }
                    }
                }
            }
            return valuelist;
        }
    }
}
