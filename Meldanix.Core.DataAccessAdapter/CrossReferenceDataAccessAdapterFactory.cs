/*
 * Reads cross-reference metadata for one data source. The factory pairs a data source name with a
 * context. The adapter runs each query on that context and turns the rows into list types. Three
 * of the queries convert rows from a single table with ConvertTo, passing the stored data source
 * name. The template query returns joined rows, and each one is split into its template link and
 * key type before the two are combined into one info object.
 */
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    public class CrossReferenceDataAccessAdapterFactory : ICrossReferenceDataAccessFactory
    {
        public ICrossReferenceDataAccess Create(string dataSource)
        {
            return Create(dataSource, CrossReferenceContext.Create(dataSource));
        }

        public ICrossReferenceDataAccess Create(string dataSource, ICrossReferenceContext context)
        {
            return new CrossReferenceDataAccessAdapter(dataSource, context);
        }
    }

        internal class CrossReferenceDataAccessAdapter : ICrossReferenceDataAccess
        {
            private string _dataSourceName;
            private ICrossReferenceContext _context;

            internal CrossReferenceDataAccessAdapter(string dataSource, ICrossReferenceContext context)
            {
                _dataSourceName = dataSource;
                _context = context;
            }

            public  CrossReferenceInfoList GetCrossReferenceInfo()
            {
                //show all crossreferences
                return _context.GetCrossReferenceInfo().ConvertTo<itxrefkeytype, CrossReferenceInfoList>(dataSource: _dataSourceName);
            }

            public  CrossReferenceTemplateInfoList GetCrossReferenceTemplateInfoList()
            {
                // Each result holds several table rows, so it cannot go through a single-type
                // ConvertTo and is unpacked by hand.
                var queryResults = _context.GetCrossReferenceTemplateInfoList();
                var list = new CrossReferenceTemplateInfoList();
                // If the query returns no rows, the method returns an empty list rather than null.
                foreach (var result in queryResults)
                {
                    // The template link row and the key type row from the same result are paired,
                    // in that order, in one CrossReferenceTemplateInfo.
                    list.Add(new CrossReferenceTemplateInfo(
                    result.GetDataObject<ittemplxref>(),
                    result.GetDataObject<itxrefkeytype>()));
                }
                return list;
            }

            public  DocumentTypeCrossReferenceList GetDocumentTypeCrossReferences()
            {
                return _context.GetDocumentTypeCrossReferences().ConvertTo<itemtypexref, DocumentTypeCrossReferenceList>(dataSource: _dataSourceName);
            }

            /// <summary>
            /// Both arguments pass to the context unchanged.
            /// </summary>
            public  CrossReferenceTokenList GetCrossReferenceTokens(long itemTypeNum, long type)
            {
                return _context.GetCrossReferenceTokens(itemTypeNum, type).ConvertTo<xrefquerytokens, CrossReferenceTokenList>(dataSource: _dataSourceName);
            }

        
        }
    }
