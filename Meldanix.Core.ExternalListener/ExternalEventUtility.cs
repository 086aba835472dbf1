using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.ERS;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.ExternalListener
{
    /// <summary>
    /// Utility class for dealing with <see cref="ExternalEvent"/>
    /// </summary>
    public static class ExternalEventUtility
    {
        /// <summary>
        /// Gets all the url &amp; doc type ers mappings.
        /// </summary>
        /// <param name="dataOp">Paramater for the SQL context</param>
        /// <param name="mode">Only urls with this server mode are returned.</param>
        /// <returns>
        /// Returns a list of <see cref="ERSDocumentType"/> which represent all the urls mapped to all the doc types.
        /// </returns>
        public static IEnumerable<ERSDocumentType> GetDocTypeURLMappingsForMode(DataOperation dataOp, ERSServerMode mode)
            => GetAllDocTypeURLMappingsInternal(_extUrlQuery.ExecuteList(dataOp), mode);

        /// <summary>
        /// Same doc-type grouping as the mode-filtered overload, but with no server mode given
        /// every joined url is kept.
        /// </summary>
        public static IEnumerable<ERSDocumentType> GetAllDocTypeURLMappings(DatabaseContext dbContext)
            => GetAllDocTypeURLMappingsInternal(dbContext.Execute(_extUrlQuery));

        public static IEnumerable<ERSDocumentType> GetAllDocTypeURLMappings(DataOperation dataOp)
            => GetAllDocTypeURLMappingsInternal(_extUrlQuery.ExecuteList(dataOp));

        /// <summary>
        /// Groups by url rather than by doc type: each pair is (url number, url, server mode) to
        /// the doc type ids joined to that url.
        /// </summary>
        public static IEnumerable<KeyValuePair<Tuple<long, string, ERSServerMode>, List<long>>>
            LegacyGetUrlXDocTypesMappings(DatabaseContext dbContext) 
            => LegacyGetUrlDocTypesMappingInternal(dbContext.Execute(_extUrlQuery));

        internal static IEnumerable<KeyValuePair<Tuple<long,string,ERSServerMode>, List<long>>>
            LegacyGetUrlXDocTypesMappings(DataOperation op)
            => LegacyGetUrlDocTypesMappingInternal(_extUrlQuery.ExecuteList(op));

        /// <summary>
        /// The query orders rows by doc type, not by url; GroupBy still collects every row of a url
        /// into one group, keeping first-seen order.
        /// </summary>
        private static IEnumerable<KeyValuePair<Tuple<long, string, ERSServerMode>, List<long>>>
            LegacyGetUrlDocTypesMappingInternal(IEnumerable<AggregateDataObject> aggregateDataObjects)
        {
            // get the ERS Doc Types..  we wont be using ERSRequestManager because that gets us EVERYTHING..  this way
            // we get them on a per URL basis..
            var grouped = aggregateDataObjects.GroupBy(ado => ado.GetDataObject<exteventurlconfig>()!.exteventurlnum,
                ado => ado);
            foreach (var groupedResult in grouped)
            {
                // -1 marks "no header read yet", so the url fields are taken from the first row
                // only; every row in a group shares the same url record.
                long exteventurlnum = -1;
                long groupGranularityFlags = -1;
                string erserurl = null;
                var documentTypeIDs = new List<long>();
                foreach (var ado in groupedResult)
                {
                    if (exteventurlnum == -1)
                    {
                        exteventurlnum = ado.GetDataObject<exteventurlconfig>()!.exteventurlnum;
                        groupGranularityFlags = ado.GetDataObject<exteventurlconfig>()!.flags;
                        erserurl = ado.GetDataObject<exteventurlconfig>()!.exteventurl;
                    }

                    // Each joined row adds one doc type, so a url mapped to three doc types yields
                    // a list of three ids.
                    documentTypeIDs.Add(ado.GetDataObject<exteventurlxdoctype>()!.itemtypenum);
                }

                // create a tuple w/ the ers url + the server mode flags
                var tuple =
                    new Tuple<long, string, ERSServerMode>(exteventurlnum, erserurl, (ERSServerMode)groupGranularityFlags);
                // Lazy iterator: the rows are grouped only when the caller enumerates, and
                // enumerating again walks the source again.
                yield return new KeyValuePair<Tuple<long, string, ERSServerMode>, List<long>>(tuple,
                    documentTypeIDs);
            }
        }

        /// <summary>
        /// With a server mode given, urls of other modes are dropped, but the doc type is still
        /// yielded, possibly with an empty Urls list.
        /// </summary>
        private static IEnumerable<ERSDocumentType> GetAllDocTypeURLMappingsInternal(
            IEnumerable<AggregateDataObject> aggregateDataObjects, ERSServerMode? serverMode = null)
        {
            // get the ERS Doc Types..  we wont be using ERSRequestManager because that gets us EVERYTHING..  this way
            // we get them on a per URL basis..
            var grouped = aggregateDataObjects.GroupBy(ado => ado.GetDataObject<exteventurlxdoctype>()!.itemtypenum,
                ado => ado);

            foreach (var groupedResult in grouped)
            {
                // Created from the first row of the group so a doc type whose urls are all
                // filtered out still comes back.
                ERSDocumentType documentType = null;
                foreach (var ado in groupedResult)
                {
                    if (documentType == null)
                    {
                        documentType = new ERSDocumentType
                        {
                            ID = ado.GetDataObject<exteventurlxdoctype>()!.itemtypenum,
                            Urls = new List<ERSDocumentType.Url>()
                        };
                    }

                    var dataObject = ado.GetDataObject<exteventurlconfig>();
                    // The url's flags column doubles as its server mode; the comparison is on the
                    // cast value, not on single bits.
                    if (serverMode.HasValue && serverMode != (ERSServerMode)dataObject!.flags)
                        continue; // dont return url's that are different then the requested..

                    documentType.Urls.Add(new ERSDocumentType.Url
                    {
                        ID = dataObject.exteventurlnum,
                        Mode = (ERSServerMode)dataObject.flags,
                        UrlGranularity = ado.GetDataObject<exteventurlxdoctype>()!.flags,
                        ExtSystemNum = dataObject.extsystemnum
                    });
                }

                yield return documentType;
            }
        }

        /// <summary>
        /// Inner join, so urls with no doc type mapped never appear, and neither do doc types with
        /// no url.
        /// </summary>
        private static readonly IQuery _extUrlQuery =
            Select.Columns(exteventurlxdoctype.Columns.All, exteventurlconfig.Columns.All)
                .From<exteventurlconfig>().InnerJoin<exteventurlxdoctype>().On
                .Column(exteventurlxdoctype.Columns.EXTEVENTURLNUM)
                .Equals
                .Column(exteventurlconfig.Columns.EXTEVENTURLNUM)
                .OrderAscendingBy.Column(exteventurlxdoctype.Columns.ITEMTYPENUM)
                .EndQuery;
    }
}
