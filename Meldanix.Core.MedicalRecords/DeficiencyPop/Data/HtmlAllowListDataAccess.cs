/*
 * Reads and extends an allow list of HTML element and attribute names kept in one table, where a
 * type column tells elements from attributes. Each insert method maps the names to rows of its
 * type and bulk-inserts them through a new database context for the configured data source. It
 * then writes the same names to the trace log. Both read methods run one shared query filtered by
 * that type column.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.DeficiencyPop.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop.Data
{
    public class HtmlAllowListDataAccess : IHtmlAllowListDataAccess
    {
        private readonly string _dataSourceName;

        public HtmlAllowListDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }


        public void BulkInsertHtmlAttributes(IEnumerable<string> attributes)
        {
            // Rows already present do not fail the call, since duplicate keys are not treated as
            // errors. The input sequence is enumerated twice: once here and once for the log line.
            new DatabaseContext(_dataSourceName).BulkInsert(
                attributes.Select(attribute =>
                new htmltransallowlist
                {
                    htmlentityname = attribute,
                    htmlentitytype = (long)HtmlEntityType.Attribute,
                }),
                duplicateKeyIsError: false
            );
            TraceLogWriter.Write(Strings.GetString("STR_RC_ADDED_HTML_ATTRIBUTES_TO_ALLOW_LIST"), string.Join(",", attributes.ToArray()));
        }

        public void BulkInsertHtmlElements(IEnumerable<string> elements)
        {
            new DatabaseContext(_dataSourceName).BulkInsert(
                elements.Select(element =>
                new htmltransallowlist
                {
                    htmlentityname = element,
                    htmlentitytype = (long)HtmlEntityType.Element,
                }),
                duplicateKeyIsError: false
            );
            TraceLogWriter.Write(Strings.GetString("STR_RC_ADDED_HTML_ELEMENTS_TO_ALLOW_LIST"), string.Join(",", elements.ToArray()));

        }

        /// <summary>
        /// Built once and shared by both read methods. It selects the name column where the type
        /// column equals the single value supplied at execution.
        /// </summary>
        private static readonly IQuery _getHtmlEntityNameByType = Select.Columns(htmltransallowlist.Columns.HTMLENTITYNAME).
                                                                         From<htmltransallowlist>().Where
                                                                         .Column(htmltransallowlist.Columns.HTMLENTITYTYPE).Equals.Value
                                                                         .EndQuery;

        public IEnumerable<string> GetAllowedHtmlAttributes()
        {
            // The result is a deferred projection of each returned row to its name. When no rows
            // of this type exist, it yields an empty sequence.
            return new DatabaseContext(_dataSourceName).Execute(_getHtmlEntityNameByType, HtmlEntityType.Attribute)
                .Select(ado => ado.GetDataObject<htmltransallowlist>().htmlentityname);
        }

        public IEnumerable<string> GetAllowedHtmlElements()
        {
            return new DatabaseContext(_dataSourceName).Execute(_getHtmlEntityNameByType, HtmlEntityType.Element)
                .Select(ado => ado.GetDataObject<htmltransallowlist>().htmlentityname);
        }

    }
}
